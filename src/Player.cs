/*
 * Moves the player sprite along a fixed row at y -2.46 in two ways. Held buttons slide it by speed
 * each frame between x -4.43 and 5. Tap methods step it between three lanes with a 0.3 second
 * DOTween move. The sprite is flipped to face the direction of the last press, and heldMoveX is
 * not updated by the lane tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Player : MonoBehaviour
{
    public static Player instance;

    [SerializeField] private Sprite rightSprite;
    [SerializeField] private Sprite leftSprite;
    [SerializeField] private float speed;
    private int positionNum;
    private float heldMoveX;
    private bool isRight;
    private bool isLeft;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        positionNum = 0;
        isRight = false;
        isLeft = false;
        heldMoveX = transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        // The bound is checked before stepping, so x can end up past 5, or past -4.43 on the left,
        // by at most one speed step.
        if (isRight)
        {
            if (transform.position.x < 5)
            {
                heldMoveX += speed;
                transform.position = new Vector3(heldMoveX, -2.46f, 0);
            }
        }

        if (isLeft)
        {
            if (transform.position.x > -4.43f)
            {
                heldMoveX -= speed;
                transform.position = new Vector3(heldMoveX, -2.46f, 0);
            }
        }
    }

    public void RightButtonDown()
    {
        isRight = true;
        GetComponent<SpriteRenderer>().sprite = rightSprite;
    }

    public void RightButtonUp()
    {
        isRight = false;
    }

    public void LeftButtonDown()
    {
        isLeft = true;
        GetComponent<SpriteRenderer>().sprite = leftSprite;
    }

    public void LeftButtonUp()
    {
        isLeft = false;
    }
    public void GoRight()
    {
        // positionNum is the lane index 0 to 2. At lane 2 the index and sprite stay as they are,
        // but the move below still runs.
        if(positionNum != 2) //to limit the sprite flip
        {
            positionNum += 1;
            GetComponent<SpriteRenderer>().sprite = rightSprite;
        }


        // Lane targets are x -4.43 for lane 0, 0.15 for lane 1 and 5 for lane 2. Example: from
        // lane 0, one GoRight sets lane 1 and tweens to 0.15 over 0.3 seconds.
        if (positionNum == 0)
        {
            transform.position = new Vector3(-4.43f, -2.46f, 0);
        }

        if (positionNum == 1)
        {
            transform.DOMove(new Vector3(0.15f, -2.46f, 0), 0.3f).SetEase(Ease.Linear);
        }
        
        if (positionNum == 2)
        {
            transform.DOMove(new Vector3(5, -2.46f, 0), 0.3f).SetEase(Ease.Linear);
        }

    }

    public void GoLeft()
    {
        if (positionNum != 0) //to limit the sprite flip
        {
            positionNum -= 1;
            GetComponent<SpriteRenderer>().sprite = leftSprite;
        }

        if (positionNum == 0)
        {
            transform.DOMove(new Vector3(-4.43f, -2.46f, 0), 0.3f).SetEase(Ease.Linear);
        }

        if (positionNum == 1)
        {
            transform.DOMove(new Vector3(0.15f, -2.46f, 0), 0.3f).SetEase(Ease.Linear);
        }

        if (positionNum == 2)
        {
            transform.position = new Vector3(5, -2.46f, 0);
        }

    }

    private void Zoom()
    {
        StartCoroutine(DoZoom());
    }

    /// <summary>
    /// Pops the scale up to 2.1 over 0.1 seconds, waits, then shrinks it back to 1.6 over 0.1
    /// seconds.
    /// </summary>
    IEnumerator DoZoom()
    {
        transform.DOScale(new Vector3(2.1f, 2.1f, 2.1f), 1/10f);
        yield return new WaitForSeconds(1/10f);
        transform.DOScale(new Vector3(1.6f, 1.6f, 1.6f), 1 / 10f);
    }
}
