/// <summary>
/// Callback type that takes one error string and returns nothing.
/// </summary>
public delegate void CSVErrorCallback(string error);
