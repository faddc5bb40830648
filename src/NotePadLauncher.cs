/*
 * Scene component that stores itself as the static instance in Start, so GetInstance returns null
 * before then. NotePadLaunch launches the assigned NotePad through the app manager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using VacuumShaders.TheAmazingWireframeShader;

public class NotePadLauncher : MonoBehaviour
{
    #region Variables
    [SerializeField] private Transform spawnTransform;
    [SerializeField] private NotePad notePadObj;

    public bool hasViewportCreated;
    static NotePadLauncher instance;
    #endregion Variables
    #region GameLogic
    // Use this for initialization
    void Start ()
    {
        instance = this;
    }
    #endregion GameLogic

    public static NotePadLauncher GetInstance()
    {
        return instance;
    }

	public void NotePadLaunch()
    {
        AppManager.GetInstance().LaunchApp(notePadObj);
    }
}
