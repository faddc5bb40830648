/// <summary>
/// A FOXACID tool of the rootkit slot.
/// </summary>
public class RootkitItems : FoxacidItem
{
}
