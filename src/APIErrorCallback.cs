/// <summary>
/// Called with the WWW error text or an invalid-answer message.
/// </summary>
public delegate void APIErrorCallback(string error);
