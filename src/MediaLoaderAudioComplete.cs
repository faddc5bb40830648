/*
 * Callback type that receives an AudioClip once an audio load finishes.
 */
using UnityEngine;

public delegate void MediaLoaderAudioComplete(AudioClip clip);
