/*
 * Loading screen: on start it hides the progress bar and percentage text, then asynchronously
 * loads the TapOrcs scene and waits frame by frame until the load is done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
    public Slider levelProgressBar;
    public Text txtLoading;
    public Text txtPerLoading;

    public string[] TextDOT;
    private byte indexDot = 0;
    private float counterDot = 0;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoadNewScene("TapOrcs"));
        levelProgressBar.gameObject.SetActive(false);
        txtPerLoading.gameObject.SetActive(false);
    }

    IEnumerator LoadNewScene(string nameScene)
    {

        AsyncOperation async = Application.LoadLevelAsync(nameScene);
        // Yielding null resumes once per frame until isDone becomes true.
        while(!async.isDone)
        {
            yield return null;
        }
    }
}
