/// <summary>
/// Plain record for one parsed row of DataController.ParseDropTable.
/// </summary>
public class FolderData
{
    public string directory;
    public string rights;
    public string owner;
    public string type;
    public string state;
    public string backpath;
    public bool isSetBackPath;
}
