/*
 * Callback type that receives the Texture2D once an image load finishes.
 */
using UnityEngine;

public delegate void MediaLoaderImageComplete(Texture2D texture);
