/*
 * Handles Vuforia tracking events for one image target that stands for treasure number
 * m_treasureNum. When the target is detected, the code acts only if the selected treasure in
 * treasureScript matches this number and MyGameManager has not marked it found. It then marks it
 * found in MyGameManager and PlayerPrefs and gives it a gift-ticket number from 0 to 5 that the
 * other two treasures don't already hold. It also hides the tips and shows the found image and the
 * button to the treasure panel. Losing the target brings the tips back, but only while the
 * treasure is still unfound.
 */
using UnityEngine;
using Vuforia;

public class ARTreasureTrackableEvent : MonoBehaviour, ITrackableEventHandler
{
	[SerializeField]
	private Treasure treasureScript;
	[SerializeField]
	private GameObject tips;
	[SerializeField]
	private GameObject foundImage;
	[SerializeField]
	private GameObject backImage;
	[SerializeField]
	private GameObject toTreasurePanelButton;
	[SerializeField]
	private int m_treasureNum;

	int m_treasure01TicketNum;
	int m_treasure02TicketNum;
	int m_treasure03TicketNum;

	private TrackableBehaviour mTrackableBehaviour;

	void Start()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		// If this object has no TrackableBehaviour, no handler is registered and the component
		// never reacts.
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	/// <summary>
	/// Implementation of the ITrackableEventHandler function called when the
	/// tracking state changes.
	/// </summary>
	public void OnTrackableStateChanged(
		TrackableBehaviour.Status previousStatus,
		TrackableBehaviour.Status newStatus)
	{
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED ||
			newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
		{
			OnTrackingFound();
		}
		else
		{
			OnTrackingLost();
		}
	}

	private void OnTrackingFound()
	{
		//辨識到此寶箱
		//01
		if (treasureScript.treasureSelectNum == 1 && MyGameManager.instance.isTreasure01 != 1 &&m_treasureNum == 1)
		{
			MyGameManager.instance.isTreasure01 = 1;
			PlayerPrefs.SetInt("isTreasure01", 1);//存取第一個寶箱是否找到

			//隨機一張禮卷給第一個寶箱，且不能和另外兩張重複
			do
			{
				m_treasure01TicketNum = Random.Range(0, 6);
				MyGameManager.instance.treasure01TicketNum = m_treasure01TicketNum;
				PlayerPrefs.SetInt("treasure01TicketNum", m_treasure01TicketNum);//存取第一個寶箱對應的禮卷編號
			} while (MyGameManager.instance.treasure01TicketNum == MyGameManager.instance.treasure02TicketNum || MyGameManager.instance.treasure01TicketNum == MyGameManager.instance.treasure03TicketNum);

			tips.SetActive(false);//關閉提示
			foundImage.SetActive(true);//打開找到的圖案
			backImage.SetActive(false);//關閉回去按鈕圖
			toTreasurePanelButton.SetActive(true);
		}
		//02
		if (treasureScript.treasureSelectNum == 2 && MyGameManager.instance.isTreasure02 != 1 &&m_treasureNum == 2)
		{
			MyGameManager.instance.isTreasure02 = 1;
			PlayerPrefs.SetInt("isTreasure02", 1);//存取第二個寶箱是否找到

			//隨機一張禮卷給第二個寶箱，且不能和另外兩張重複
			do
			{
				m_treasure02TicketNum = Random.Range(0, 6);
				MyGameManager.instance.treasure02TicketNum = m_treasure02TicketNum;
				PlayerPrefs.SetInt("treasure02TicketNum", m_treasure02TicketNum);//存取第二個寶箱對應的禮卷編號
			} while (MyGameManager.instance.treasure02TicketNum == MyGameManager.instance.treasure01TicketNum || MyGameManager.instance.treasure02TicketNum == MyGameManager.instance.treasure03TicketNum);

			tips.SetActive(false);//關閉提示
			foundImage.SetActive(true);//打開找到的圖案
			backImage.SetActive(false);//關閉回去按鈕圖
			toTreasurePanelButton.SetActive(true);
		}
		//03
		if (treasureScript.treasureSelectNum == 3 && MyGameManager.instance.isTreasure03 != 1 && m_treasureNum == 3)
		{
			MyGameManager.instance.isTreasure03 = 1;
			PlayerPrefs.SetInt("isTreasure03", 1);//存取第三個寶箱是否找到

			//隨機一張禮卷給第三個寶箱，且不能和另外兩張重複
			do
			{
				m_treasure03TicketNum = Random.Range(0, 6);
				MyGameManager.instance.treasure03TicketNum = m_treasure03TicketNum;
				PlayerPrefs.SetInt("treasure03TicketNum", m_treasure03TicketNum);//存取第三個寶箱對應的禮卷編號
			} while (MyGameManager.instance.treasure03TicketNum == MyGameManager.instance.treasure01TicketNum || MyGameManager.instance.treasure03TicketNum == MyGameManager.instance.treasure02TicketNum);

			tips.SetActive(false);//關閉提示
			foundImage.SetActive(true);//打開找到的圖案
			backImage.SetActive(false);//關閉回去按鈕圖
			toTreasurePanelButton.SetActive(true);
		}
	}

	private void OnTrackingLost()
	{
		//遺失此目標
		//01
		if (treasureScript.treasureSelectNum == 1 && MyGameManager.instance.isTreasure01 != 1 && m_treasureNum == 1)
		{
			tips.SetActive(true);//打開提示
			foundImage.SetActive(false);//關閉找到的圖案
		}
		//02
		if (treasureScript.treasureSelectNum == 2 && MyGameManager.instance.isTreasure02 != 1 && m_treasureNum == 2)
		{
			tips.SetActive(true);//打開提示
			foundImage.SetActive(false);//關閉找到的圖案
		}
		//03
		if (treasureScript.treasureSelectNum == 3 && MyGameManager.instance.isTreasure03 != 1 && m_treasureNum == 3)
		{
			tips.SetActive(true);//打開提示
			foundImage.SetActive(false);//關閉找到的圖案
		}
	}
}
