/*
 * Waits StartTime seconds, then rotates Model each frame by 幅度 times 速度 / 100 degrees per axis.
 */
using UnityEngine;

public class 轉動 : MonoBehaviour 
{
    public Transform Model;
    public Vector3 幅度;
    public float 速度;
    public float StartTime;

    void Start()
    {
    }

    void Update()
    {
        if (StartTime > 0)
        {
            StartTime -= Time.deltaTime;
        }
        if (StartTime <= 0)
        {
            Model.Rotate(幅度.x * 速度 / 100, 幅度.y * 速度 / 100, 幅度.z * 速度 / 100);
        }
    }
}
