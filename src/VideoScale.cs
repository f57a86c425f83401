/*
 * Scales this object with a two-finger pinch, comparing the finger distance against the previous
 * frame's.
 */
using UnityEngine;

public class VideoScale : MonoBehaviour 
{
    Touch oldTouch1;  //2根手指的上一個點
    Touch oldTouch2;

    private void Update()
    {
        if (Input.touchCount <= 1)
        {
            return;
        }

        Touch newTouch1 = Input.GetTouch(0);
        Touch newTouch2 = Input.GetTouch(1);

        // When the second finger lands only the baseline is recorded, so the first frame causes no
        // jump.
        if (newTouch2.phase == TouchPhase.Began)
        {
            oldTouch2 = newTouch2;
            oldTouch1 = newTouch1;
            return;
        }

        float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position); //計算上一次雙指的距離
        float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position); //計算這一次雙指的距離


        float offset = newDistance - oldDistance;
        // Spreading the fingers 50 pixels further apart adds 0.5 to every axis; a change that
        // would take any axis to 0.3 or below is dropped.
        float scaleFactor = offset / 100f;
        Vector3 localScale = transform.localScale;
        Vector3 scale=new Vector3(localScale.x + scaleFactor,
                                        localScale.y + scaleFactor,
                                        localScale.z + scaleFactor);
        if (scale.x > 0.3f && scale.y > 0.3f && scale.z > 0.3f)
        {
            transform.localScale = scale;


        }
        oldTouch1 = newTouch1;
        oldTouch2 = newTouch2;

    }
}
