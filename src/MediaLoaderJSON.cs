/*
 * Callback type that receives the parsed SimpleJSON node once a load finishes.
 */
using SimpleJSON;

public delegate void MediaLoaderJSON(JSONNode data);
