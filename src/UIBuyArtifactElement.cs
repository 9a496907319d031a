/*
 * Widgets of the artifact buy button: the relic cost text and the enabled and disabled images that
 * UIAntifactTab toggles.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using GFramework;
public class UIBuyArtifactElement : MonoBehaviour
{
	public Text mRelic2BuyArtifact;
	public Image mEnableBtnImage;
	public Image mDisableBtnImage;
}
