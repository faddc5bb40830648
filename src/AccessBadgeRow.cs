/*
 * Exposes one Text field, log, for a row; no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessBadgeRow : MonoBehaviour
{
    public Text log;
}
