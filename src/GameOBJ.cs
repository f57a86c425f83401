/*
 * Handles one spawned item in a 2D game. On Start it tweens linearly to one of three fixed points
 * at y -5.86, chosen by spawnPositionNum, while it scales to scaleValue. When the Player touches
 * it, it plays its sound, hides itself and sends a Good or Bad message to SmallManager.
 */
using UnityEngine;
using DG.Tweening;

public class GameOBJ : MonoBehaviour
{
	public int spawnPositionNum;

	[SerializeField]
	private float moveDuration;
	[SerializeField]
	private float scaleDuration;
	[SerializeField]
	private float scaleValue;

	private SpriteRenderer m_sprite;
	private BoxCollider2D m_boxCollider2D;
	private AudioSource m_audioSource;
	
	void Start()
	{
		m_sprite = GetComponent<SpriteRenderer>();
		m_boxCollider2D = GetComponent<BoxCollider2D>();
		m_audioSource = GetComponent<AudioSource>();

		//生成的位置
		if (spawnPositionNum == 0)
		{
			transform.DOMove(new Vector3(-6.74f, -5.86f, 0), moveDuration).SetEase(Ease.Linear);
			transform.DOScale(new Vector3(scaleValue, scaleValue, scaleValue), scaleDuration).SetEase(Ease.Linear);
		}		
		// A spawnPositionNum other than 0, 1 or 2 starts no tween, so the object stays where it
		// is.
		if (spawnPositionNum == 1)
		{
			transform.DOMove(new Vector3(0.02f, -5.86f, 0), moveDuration).SetEase(Ease.Linear);
			transform.DOScale(new Vector3(scaleValue, scaleValue, scaleValue), scaleDuration).SetEase(Ease.Linear);
		}
		if (spawnPositionNum == 2)
		{
			transform.DOMove(new Vector3(6.52f, -5.86f, 0), moveDuration).SetEase(Ease.Linear);
			transform.DOScale(new Vector3(scaleValue, scaleValue, scaleValue), scaleDuration).SetEase(Ease.Linear);
		}
	}
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			Player.instance.SendMessage("Zoom");
			m_audioSource.Play();
			// Disabling the sprite and collider blocks a second hit, and the 1 s delayed Destroy
			// lets this object's AudioSource keep playing meanwhile.
			m_sprite.enabled = false;
			m_boxCollider2D.enabled = false;

			if (transform.tag == "Good")
			{
				SmallManager.instance.SendMessage("AddGoalValue");
			}
			if (transform.tag== "Bad")
			{
				SmallManager.instance.SendMessage("AttackByEnemy");
			}
			Destroy(gameObject, 1f);
		}

		if (other.tag == "DestroyChecker")
		{
			// Hitting DestroyChecker removes the object at once, with no sound or score message.
			Destroy(gameObject);
		}
	}
}
