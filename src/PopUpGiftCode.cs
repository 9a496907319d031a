/*
 * Redeems a gift code over HTTP. OnSendBtn starts one WWW request carrying the typed code and the
 * device identifier, and Update polls it each frame until it finishes. The JSON answer becomes a
 * message, and positive amounts are added as diamonds and relics through GoldManager. Two other
 * buttons open social pages in the browser, and the label's first text is kept in Start and
 * restored whenever the popup is enabled.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;
using GFramework;

public class PopUpGiftCode : PopupBase
{
    public Button mSendBtn;
    public Button mSendFanPageBtn;
    public Button mSendTwitterBtn;
    public InputField mInputField;

    /// <summary>
    /// Non-null while a request is in flight; Update clears it once the request is done.
    /// </summary>
    private WWW mRequest;
    public Text mText;
    private string mTextContent;

    public void OnCloseBtn()
    {
        gameObject.SetActive(false);
    }

	void Start ()
    {
        mSendBtn.onClick.RemoveAllListeners();
        mSendBtn.onClick.AddListener(() => { OnSendBtn(); });
        mSendFanPageBtn.onClick.RemoveAllListeners();
        mSendFanPageBtn.onClick.AddListener(() => { OnSendBtnFanPage(); });
        mSendTwitterBtn.onClick.RemoveAllListeners();
        mSendTwitterBtn.onClick.AddListener(() => { OnSendBtnTwitter(); });

        // Kept so that OnEnable can reset the label after a result message.
        mTextContent = mText.text;
	}

    void OnEnable()
    {
        // On the first enable this runs before Start, so mTextContent is still null and the label
        // is left as it is.
        SingletonMono<PopupManager>.instance.mPopupStack.Push(this);
        mInputField.text = string.Empty;
        if (mTextContent != null)
        {
            mText.text = mTextContent;
        }
        mSendBtn.interactable = true;
    }

    public void ShowPopup()
    {
        gameObject.SetActive(true);
    }

    void OnSendBtn()
    {
        // Only one request runs at a time: presses during a request do nothing, and the button
        // stays disabled until Update finishes.
        if (mRequest == null)
        {
            // Both values are URL-escaped before going into the query string.
            mRequest = new WWW("http://giftcode.example/giftcode/?code=" + WWW.EscapeURL(mInputField.text) + "&deviceID=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier));
            mSendBtn.interactable = false;
            mText.text = "Wait a minute!!!";
        }
    }

    void OnSendBtnFanPage()
    {
        Application.OpenURL("https://www.facebook.com/SampleStudio");
    }

    void OnSendBtnTwitter()
    {
        Application.OpenURL("https://twitter.com/SampleStudio");
    }

    void Update()
    {
        if (mRequest != null)
        {
            if (mRequest.isDone)
            {
                if (mRequest.error == null)
                {
                    // A body that is no JSON object, such as an error page, is a wrong answer.
                    JSONNode response = null;
                    // Parse errors are caught, so a malformed body falls through to the wrong-code
                    // message.
                    try { response = JSONNode.Parse(mRequest.text); } catch (System.Exception) { }
                    if (response != null && response["diamond"] != null && response["relic"] != null)
                    {
                        int diamond = response["diamond"].AsInt;
                        int relic = response["relic"].AsInt;

                        // Checks run from the most negative value up, so a -2 in either field wins
                        // over a -1. Diamond 5 with relic -1 gives the wrong-code message and adds
                        // nothing.
                        if (diamond <= -2 || relic <= -2)
                        {
                            mText.text = "You can't use giftcode more than once a day!!";
                        }
                        else if (diamond <= -1 || relic <= -1)
                        {
                            mText.text = "This giftcode is wrong! Try another code!";
                        }
                        else if (diamond == 0 && relic == 0)
                        {
                            mText.text = "This giftcode have used!!";
                        }
                        else
                        {
                            // Rewards are granted only in this branch, which includes the case
                            // where one of the two amounts is zero.
                            SingletonMono<GoldManager>.instance.AddDiamond(diamond);
                            SingletonMono<GoldManager>.instance.AddRelic(relic);
                            mText.text = "You have get " + diamond + " diamond and " + relic + " relic!!!";
                        }
                    }
                    else
                    {
                        mText.text = "Wrong giftcode!! Please check your code and your connection!!!";
                    }
                }
                else
                {
                    mText.text = "Wrong giftcode!! Please check your code and your connection!!!";
                }

                // Disposing and nulling the request lets OnSendBtn start a new one.
                mRequest.Dispose();
                mRequest = null;
                mSendBtn.interactable = true;
            }
        }
    }
}
