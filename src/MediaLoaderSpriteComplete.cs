/*
 * Callback type that receives the Sprite once a sprite load finishes.
 */
using UnityEngine;

public delegate void MediaLoaderSpriteComplete(Sprite sprite);
