/// <summary>
/// Callback type that receives the loaded text once a string load finishes.
/// </summary>
public delegate void MediaLoaderString(string data);
