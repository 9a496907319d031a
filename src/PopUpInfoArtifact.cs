/*
 * Artifact info popup whose only action hides its own game object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpInfoArtifact : PopupBase 
{
    public void OnCloseBtn()
    {
        gameObject.SetActive(false);
    }
}
