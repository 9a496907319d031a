/*
 * Exit confirmation: yes quits the application, and no hides the popup.
 */
using UnityEngine;

public class PopUpQuestionExitGame : PopupBase
{
    public void OnBtnYes()
    {
        Application.Quit();
    }

    public void OnBtnNo()
    {
        this.gameObject.SetActive(false);
    }
}
