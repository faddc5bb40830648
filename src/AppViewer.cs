/*
 * Holds the file viewer component used by a viewer app.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AppViewer : App {
  [Header("AppViewer Settings")]
  [Header("AppViewer Components")]
  public FileViewer viewer;
}
