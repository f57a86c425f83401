/*
 * Takes an in-game screenshot and previews it. UI listed in uiNeedHide is hidden and
 * ScreenshotManager is asked to save the shot. At the end of the frame the screen is read into a
 * new texture and shown in the preview Image chosen by the aspect ratio measured in Start.
 * TurnOffImage closes every preview and restores the hidden UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenShot : MonoBehaviour
{
    public GameObject[] uiNeedHide;
    public GameObject viewImage16_9;
    public GameObject viewImage4_3;
    public GameObject viewTmage18_9;
    private Texture2D m_texture2D;
    private Sprite m_sprite;
    private float ratio;

    private void OnEnable()
    {
        ScreenshotManager.OnScreenshotTaken += ScreenshotTaken;
    }

    private void OnDisable()
    {
        ScreenshotManager.OnScreenshotTaken -= ScreenshotTaken;
    }

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Width: " + Screen.width + " Height: " + Screen.height);
        // Width over height, kept for ShowImage. For example, 1920x1080 gives 1.78 (16:9),
        // 1024x768 gives 1.33 (4:3) and 2160x1080 gives 2.0 (18:9). Any ratio outside these three
        // bands is only logged here.
        ratio = Screen.width * 1f / Screen.height;
        Debug.Log("Ratio: " + ratio);

        if(ratio >= 1.7f && ratio <= 1.8f)
        {
            Debug.Log("16:9");
        }
        else if(ratio >= 1.3f && ratio <= 1.4f)
        {
            Debug.Log("4:3");
        }
        else if(ratio >= 2f && ratio <= 2.1f)
        {
            Debug.Log("18:9");
        }
        else
        {
            Debug.Log("WhatTheFkIsThisRatio");
        }

    }

    public void Screenshot()
    {
        for (int i = 0; i < uiNeedHide.Length; i++)
        {
            uiNeedHide[i].SetActive(false);
        }

        ScreenshotManager.SaveScreenshot("MyScreenshot", "ScreenshotApp", "jpeg", new Rect());
        StartCoroutine(WaitToShowImage());

    }

    private void ScreenshotTaken(Texture2D image)
    {
    }

    IEnumerator WaitToShowImage()
    {
        // Waiting for the end of the frame lets the frame render without the hidden UI before
        // ShowImage reads the screen pixels.
        yield return new WaitForEndOfFrame();
        ShowImage();
        yield return new WaitForEndOfFrame();
    }

    private void ShowImage()
    {
        // The previous shot's sprite and texture are released before new ones replace them.
        Destroy(m_sprite);
        Destroy(m_texture2D);

        // Full-screen RGB24 texture without mipmaps. Apply uploads the pixels read from the screen
        // so the sprite can use them.
        m_texture2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        m_texture2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        m_texture2D.Apply();

        //Create a new sprite with the texture
        Rect m_rect = new Rect();
        // On a zero-size Rect, setting center to the origin leaves x and y at 0, so once width and
        // height are set the sprite covers the whole texture.
        m_rect.center = new Vector2(0, 0);
        m_rect.height = m_texture2D.height;
        m_rect.width = m_texture2D.width;
        m_sprite = Sprite.Create(m_texture2D, m_rect, Vector2.zero);

        //Show the Sprite in an Image

        if(ratio >= 1.7f && ratio <= 1.8f)
        {
            viewImage16_9.GetComponent<Image>().sprite = m_sprite;
            viewImage16_9.transform.parent.gameObject.SetActive(true);
        }
        else if(ratio >= 1.3f && ratio <= 1.4f)
        {
            viewImage4_3.GetComponent<Image>().sprite = m_sprite;
            viewImage4_3.transform.parent.gameObject.SetActive(true);
        }
        else if(ratio >= 2f && ratio <= 2.1f)
        {
            viewTmage18_9.GetComponent<Image>().sprite = m_sprite;
            viewTmage18_9.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            // Ratios outside the three bands fall back to the 16:9 preview.
            viewImage16_9.GetComponent<Image>().sprite = m_sprite;
            viewImage16_9.transform.parent.gameObject.SetActive(true);
        }

    }

    public void TurnOffImage()
    {
        viewImage16_9.transform.parent.gameObject.SetActive(false);
        viewImage4_3.transform.parent.gameObject.SetActive(false);
        viewTmage18_9.transform.parent.gameObject.SetActive(false);

        for (int i = 0; i < uiNeedHide.Length; i++)
        {
            uiNeedHide[i].SetActive(true);
        }
    }
}
