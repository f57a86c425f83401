/*
 * Main-menu button handlers. Each scene button shows the loading overlay and starts an
 * asynchronous load that is held back from activation. LoadSceneNow releases it 1.5 seconds later,
 * so the overlay stays up for at least that long. All of them share the asyn field, and once it is
 * set it blocks every later scene press on this object. ToGame picks the level from the saved
 * progress in MyGameManager, while the link and quit buttons do not touch the load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    [SerializeField] private string shopSceneName;
    [SerializeField] private string gameLv1SceneName;
    [SerializeField] private string gameLv2SceneName;
    [SerializeField] private string gameLv3SceneName;
    [SerializeField] private string treasureSceneName;
    [SerializeField] private string hologramSceneName;
    [SerializeField] private string arSceneName;
    [SerializeField] private GameObject loadingImage;
    [SerializeField] private GameObject loadingText;
    [SerializeField] private string shopLink;
    [SerializeField] private string webLink;
    [SerializeField] private GameObject[] jfojojgjbhbjbjb;
    /// <summary>
    /// Pending load. It stays non-null after the first scene press, which is what makes the early
    /// returns below ignore repeated or mixed presses.
    /// </summary>
    private AsyncOperation asyn;

    public void ToGame()
    {
        if (asyn != null)
        {
            return;
        }

        loadingImage.SetActive(true);
        loadingText.SetActive(true);

        // gameLvFinishedNumber counts cleared levels, so 0 loads level 1, 1 loads level 2 and 2
        // loads level 3.
        if(MyGameManager.instance.gameLvFinishedNumber == 0)
        {
            asyn = SceneManager.LoadSceneAsync(gameLv1SceneName);
        }

        if (MyGameManager.instance.gameLvFinishedNumber == 1)
        {
            asyn = SceneManager.LoadSceneAsync(gameLv2SceneName);
        }

        if (MyGameManager.instance.gameLvFinishedNumber == 2)
        {
            asyn = SceneManager.LoadSceneAsync(gameLv3SceneName);
        }

        // With all three levels cleared, progress is reset both in memory and in PlayerPrefs
        // before level 1 loads, so the cycle starts over.
        if (MyGameManager.instance.gameLvFinishedNumber == 3)
        {
            MyGameManager.instance.gameLvFinishedNumber = 0;
            PlayerPrefs.SetInt("gameLvFinishedNumber", 0);
            asyn = SceneManager.LoadSceneAsync(gameLv1SceneName);
        }

        asyn.allowSceneActivation = false;
        Invoke("LoadSceneNow", 1.5f);
    }

    public void ToTreasure()
    {
        if (asyn != null)
        {
            return;
        }

        loadingImage.SetActive(true);
        loadingText.SetActive(true);

        asyn = SceneManager.LoadSceneAsync(treasureSceneName);
        asyn.allowSceneActivation = false;
        Invoke("LoadSceneNow", 1.5f);
    }

    public void ToHologram()
    {
        if (asyn != null)
        {
            return;
        }

        loadingImage.SetActive(true);
        loadingText.SetActive(true);

        asyn = SceneManager.LoadSceneAsync(hologramSceneName);
        asyn.allowSceneActivation = false;
        Invoke("LoadSceneNow", 1.5f);
    }

    public void ToAR()
    {
        if (asyn != null)
        {
            return;
        }

        loadingImage.SetActive(true);
        loadingText.SetActive(true);

        asyn = SceneManager.LoadSceneAsync(arSceneName);
        asyn.allowSceneActivation = false;
        Invoke("LoadSceneNow", 1.5f);
    }

    void LoadSceneNow()
    {
        asyn.allowSceneActivation = true;
    }

    public void ShopLink()
    {
        Application.OpenURL(shopLink);
    }

    public void WebLink()
    {
        Application.OpenURL(webLink);
    }

    public void Quit()
    {
        // Every object in this array is hidden first, and the quit call is then delayed 0.1
        // seconds by Invoke.
        for (int i = 0; i < jfojojgjbhbjbjb.Length; i++)
        {
            jfojojgjbhbjbjb[i].SetActive(false);
        }

        Invoke("WaitToQuit", 0.1f);
    }

    void WaitToQuit()
    {
        Application.Quit();
    }
}
