/*
 * Pet summon popup with three buttons, each calling a PetManager summon method: normal egg, legend
 * egg or diamonds. Init must run to bind them. Each enable pushes the popup on the stack and shows
 * the diamond count.
 */
using GFramework;
using UnityEngine;
using UnityEngine.UI;

public class PopUpSummonPet : PopupBase
{
    public Button   mNormalBtn;
    public Button   mLegendBtn;
    public Button   mDiamondBtn;

    public Text mNumNormalEggTxt;
    public Text mNumLegendEggTxt;
    public Text mNumDiamondTxt;

    public void Init()
    {
        // Listeners are cleared before binding, so calling Init again leaves one handler per
        // button.
        mNormalBtn.onClick.RemoveAllListeners();
        mNormalBtn.onClick.AddListener(
            () => { SingletonMono<PetManager>.instance.SummonPetByNormalEgg(); });

        mLegendBtn.onClick.RemoveAllListeners();
        mLegendBtn.onClick.AddListener(
            () => { SingletonMono<PetManager>.instance.SummonPetByLegendEgg(); });

        mDiamondBtn.onClick.RemoveAllListeners();
        mDiamondBtn.onClick.AddListener(
            () => { SingletonMono<PetManager>.instance.SummonPetByDiamond(); });
    }
    

    private void OnEnable()
    {
        SingletonMono<PopupManager>.instance.mPopupStack.Push(this);

        // Shows the current diamonds over a fixed 100: 37 diamonds reads "37/100".
        mNumDiamondTxt.text = SingletonMono<GoldManager>.instance.CurrentDiamond.ToString() + "/100";
    }
    

}
