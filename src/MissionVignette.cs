/*
 * A Vignette that stores itself as the static instance in Start, so GetInstance returns null until
 * then, and passes completed objectives to MissionObjectiveVignette's instance with a true flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MissionVignette : Vignette
{
    public float collapseDelay = 4f;
    public Vector2 collapseSize;
    public Vector2 expandSize;
    public CanvasFader objective;
    public Text objectiveDescription;

    public AudioSource audioSrc;

    static MissionVignette instance;

    public static MissionVignette GetInstance()
    {
        return instance;
    }

    void Start()
    {
        instance = this;
    }

    public void ObjectiveComplete(string obj)
    {
        MissionObjectiveVignette.GetInstance().SetObjective(obj, true);
    }
}
