/*
 * Shows or hides its GameObject by toggling active state. The static instance is set in Start, so
 * GetInstance returns null before then.
 */
using UnityEngine;

public class EarthWireframe : MonoBehaviour {

    private static EarthWireframe instance;

    public static EarthWireframe GetInstance()
    {
        return instance;
    }

    void Start()
    {
        instance = this;
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
