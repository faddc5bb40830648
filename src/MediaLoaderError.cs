/// <summary>
/// Callback type that receives the error message when a media load fails.
/// </summary>
public delegate void MediaLoaderError(string error);
