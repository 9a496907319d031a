using UnityEngine;

// INFORM PLAYER NOT ENOUGH DIAMOND TO BUY PACKS
public class PopUpNotEnoughDiamonds : PopupBase
{
    /// <summary>
    /// Shows or hides the not-enough-diamonds notice.
    /// </summary>
    public void SetActivePopUp(bool isShow)
    {
		this.gameObject.SetActive(isShow);
	}

    public void ClickButtonClose()
    {
		SetActivePopUp(false);
	}
};
