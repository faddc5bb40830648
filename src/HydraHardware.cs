/*
 * Colors the numbers Text with the controller's current theme at Start and on every RefreshTheme
 * call, rather than with the argument.
 */
using UnityEngine;
using UnityEngine.UI;

 
	public class HydraHardware : MonoBehaviour
	{
		public CanvasGroup numberGrp;
		private void Start()
		{
            RefreshTheme(GameController.GetInstance().theme);
        }

		private void Update() { }
        public void RefreshTheme(Theme t)
        {
            numberGrp.GetComponent<Text>().color = GameController.GetInstance().theme.baseColor;
        }
    }
