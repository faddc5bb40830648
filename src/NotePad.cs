/*
 * Notepad app whose Start runs Init before base.Start and which can clear its input field through
 * ResetNotePad; the other fields and methods shown carry no logic.
 */
using System.Collections.Generic;
using UnityEngine;
using VacuumShaders.TheAmazingWireframeShader;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;
public class NotePad : App
{
    #region Variables
    bool success;
    public bool isNotePadString;
    string currentS;
    
    [SerializeField] private InputField textField;

    public List<string> notepadSavedStrings = new List<string>();
    
    #endregion Variables

    #region GameLogic
		
	// Use this for initialization
	public override void Start ()
    {
        base.Init();
        base.Start();

        
    }

    private void Update()
    {
    }

    #endregion GameLogic
    public void ResetNotePad()
    {
        textField.text = string.Empty;
    }
    
    public void DeactivateNotePad()
    {
    }
}
