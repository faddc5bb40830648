/// <summary>
/// Callback type that takes data, the current folder and an isBack flag.
/// </summary>
public delegate void CSVSuccessCallback(string data, string currentFolder, bool isBack);
