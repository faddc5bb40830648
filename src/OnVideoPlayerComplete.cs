/// <summary>
/// Callback type with no arguments, run when a video player completes.
/// </summary>
public delegate void OnVideoPlayerComplete();
