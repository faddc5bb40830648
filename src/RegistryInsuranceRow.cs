/*
 * Holds three Text fields for one row's name, relation and share; no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegistryInsuranceRow : MonoBehaviour
{
    public Text personName;
    public Text personRelation;
    public Text personShare;
}
