/*
 * A NavBtn that, once PlayerController exists with a non-empty playFabId, checks that id against
 * GameController's accessDeveloppersID list and stays active only on a match.
 */
using System.Collections.Generic;

public class RestrictedNavBtn : NavBtn {

    [UnityEngine.HeaderAttribute("Restricted Area")]
    public List<string> accessGranted;

    private bool validated = false;

    private void Update()
    {
        if (!validated && PlayerController.GetInstance() != null && !string.IsNullOrEmpty(PlayerController.GetInstance().playFabId) )
        {
            // Set first so the check runs a single time.
            validated = true;
            if (GameController.GetInstance().accessDeveloppersID.Contains(PlayerController.GetInstance().playFabId))
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
