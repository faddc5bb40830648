/*
 * Exposes the main UI canvas and its scaler through a static instance set in Awake, so other
 * scripts can use it from Start onward.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainCanvas : MonoBehaviour {
    public Canvas ui;
    public CanvasScaler scaler;
    static MainCanvas instance;

    public static MainCanvas GetInstance() {
        return instance;
    }

    void Awake() {
        instance = this;
    }
}
