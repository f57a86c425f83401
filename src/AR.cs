/*
 * Runs a tap-driven AR scene. A press is raycast into the scene, and the tag of the object it hits
 * picks the response. A House tap fires one of six random reveal triggers, then blocks further
 * House taps for 1.85 s through isDoHouse and WaitToNextTouch. Bun, Pineapple and Pudding taps
 * start their Dance animation, and Bun taps also swap the bun face texture. Back shows the loading
 * overlay and loads Menu in the background; LoadSceneNow lets it activate 1.5 s later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

public class AR : MonoBehaviour
{
//進入AR時讀取圖案
	[SerializeField]
	private GameObject loadingImage;//讀取圖片底
	[SerializeField]
	private GameObject loadingText;//讀取文字
	//各個動畫
	[SerializeField]
	private Animator houseAnim;
	[SerializeField]
	private Animator bunAnim;
	[SerializeField]
	private Animator pineAnim;
	[SerializeField]
	private Animator puddingAnim;
	//材質部分
	[SerializeField]
	private Material bunMat;
	[SerializeField]
	private Texture[] face;

	private bool isDoHouse;
	private int faceNum;

	private AsyncOperation asyn;

	private void Start()
	{
		isDoHouse = false;
		faceNum = 0;
		// face needs at least three entries; index 2 shows only at start, because taps cycle just
		// indices 0 and 1.
		bunMat.mainTexture = face[2];
	}

	private void Update()
	{
		Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit mouseHit;
		// The && short-circuits, so the raycast runs only on the frame the button goes down.
		if (Input.GetMouseButtonDown(0) && Physics.Raycast(mouseRay, out mouseHit))
		{
			Debug.DrawLine(Camera.main.transform.position, mouseHit.transform.position, Color.red, 0.1f);//輔助線
			Debug.Log(mouseHit.transform.name);
			if (mouseHit.transform.tag == "House" && !isDoHouse)
			{
				isDoHouse = true;
				// Integer Range excludes the upper bound, so num is 0 to 5, one value per trigger
				// below.
				int num = UnityEngine.Random.Range(0, 6);
				if (num == 0)
				{
					houseAnim.SetTrigger("ShowBun");
				}
				if (num == 1)
				{
					houseAnim.SetTrigger("ShowDum");
				}
				if (num == 2)
				{
					houseAnim.SetTrigger("ShowPine");
				}
				if (num == 3)
				{
					houseAnim.SetTrigger("ShowSweet");
				}
				if (num == 4)
				{
					houseAnim.SetTrigger("ShowPudding");
				}
				if (num == 5)
				{
					houseAnim.SetTrigger("ShowSmelling");
				}
				StartCoroutine(WaitToNextTouch());
			}
			if (mouseHit.transform.tag == "Bun")
			{
				// Checking layer 0 stops a tap during the dance from queuing another trigger.
				if (!bunAnim.GetCurrentAnimatorStateInfo(0).IsName("Dance"))
				{
					bunAnim.SetTrigger("Dance");
				}
				//更換貼圖
				bunMat.mainTexture = face[faceNum];
				faceNum++;
				if (faceNum > 1)
				{
					faceNum = 0;
				}
			}
			if (mouseHit.transform.tag == "Pineapple")
			{
				if (!pineAnim.GetCurrentAnimatorStateInfo(0).IsName("Dance"))
				{
					pineAnim.SetTrigger("Dance");
				}
			}
			if (mouseHit.transform.tag == "Pudding")
			{
				if (!puddingAnim.GetCurrentAnimatorStateInfo(0).IsName("Dance"))
				{
					puddingAnim.SetTrigger("Dance");
				}
			}
		}
	}

	IEnumerator WaitToNextTouch()
	{
		yield return new WaitForSeconds(1.85f);
		isDoHouse = false;
	}

    public void Back()
    {
		// A non-null asyn means a load is already pending, so repeat presses do nothing.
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

	void LoadSceneNow()
	{
		asyn.allowSceneActivation = true;
	}
}
