/*
 * Receives the parsed JSON answer of an API request that succeeded.
 */
using SimpleJSON;

public delegate void APISuccessCallback(JSONNode data);
