/*
 * Plays a countdown video, then on a timed schedule swaps the big button panel for the countdown
 * image, fades a hint image and reveals one of three video images plus a small button panel;
 * BackToMenu loads the "Menu" scene with a delayed activation.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class VideoMenu : MonoBehaviour
{
    [SerializeField]
    private VideoPlayer countDownVideoPlayer;
    [SerializeField]
    private GameObject bigButtonPanel;
    [SerializeField]
    private GameObject smallButtonPanel;

    [SerializeField]
    private GameObject countDownVideoImage;
    [SerializeField]
    private RawImage hintsImage;

    [SerializeField]
    private GameObject bunVideoImage;
    [SerializeField]
    private GameObject puddingVideoImage;
    [SerializeField]
    private GameObject pineVideoImage;
    [SerializeField]
    private GameObject loadingImage;
    [SerializeField]
    private GameObject loadingText;

    private AsyncOperation asyn;
    private int videoNum;

    /// <summary>
    /// With num 2 the schedule runs: at 0.2 s hide the big buttons, at 9 s start a 2 s fade so the
    /// hint is gone at 11 s, then at 11 s show the pudding video and the small panel. A num other
    /// than 1 to 3 shows no video but still reveals the small panel, and each call queues a fresh
    /// set of timers.
    /// </summary>
    public void ShowHints(int num)
    {
        videoNum = num;
        countDownVideoPlayer.Play();
        Invoke("TimeToShowHints", 0.2f);
        Invoke("VideoFade", 9.0f);
        //顯示對應影片
        if (videoNum == 1)
        {
            Invoke("ShowBun", 11.0f);
        }
        if(videoNum == 2)
        {
            Invoke("ShowPudding", 11.0f);
        }
        if(videoNum == 3)
        {
            Invoke("ShowPine", 11.0f);
        }
        Invoke("ShowSmallButtonPanel", 11.0f);
    }

    //提示淡化
    private void VideoFade()
    {
        hintsImage.DOFade(0, 2.0f);
    }

    //秀出提示
    private void TimeToShowHints()
    {
        bigButtonPanel.SetActive(false);
        countDownVideoImage.SetActive(true);
    }

    //顯示反向按鈕
    private void ShowSmallButtonPanel()
    {
        smallButtonPanel.SetActive(true);
    }

    public void ShowBun()
    {
        bunVideoImage.SetActive(true);
        puddingVideoImage.SetActive(false);
        pineVideoImage.SetActive(false);
    }
    public void ShowPudding()
    {
        puddingVideoImage.SetActive(true);
        bunVideoImage.SetActive(false);
        pineVideoImage.SetActive(false);
    }
    public void ShowPine()
    {
        pineVideoImage.SetActive(true);
        bunVideoImage.SetActive(false);
        puddingVideoImage.SetActive(false);
    }

    public void BackToMenu()
    {
        // A load already under way makes further presses return early; activation waits 1.5 s via
        // LoadSceneNow.
        if (asyn != null)
        {
            return;
        }

        loadingImage.SetActive(true);
        loadingText.SetActive(true);
        asyn = SceneManager.LoadSceneAsync("Menu");
        asyn.allowSceneActivation = false;
        Invoke("LoadSceneNow", 1.5f);
    }

    private void LoadSceneNow()
    {
        asyn.allowSceneActivation = true;
    }
}
