/*
 * Cycles 圖像's color through 顏色順序, lerping 當前顏色 toward the next entry each Update, wrapping from
 * last to first, and applying it in LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;
public class 顏色順序變化 : MonoBehaviour
{

    public Image 圖像;
    public Color 當前顏色;
    public Color[] 顏色順序;
    public float 換顏色速度;
    public int Number;
    // Use this for initialization
    void Start()
    {
        // Number must index 顏色順序 here, so an empty array throws.
        當前顏色 = 顏色順序[Number];
    }

    // Update is called once per frame
    void Update()
    {
        // With one color there is no target, so the color stays fixed.
        if (顏色順序.Length > 1)
        {
            Color GoColor = Color.white;
            if (Number < 顏色順序.Length - 1)
            {
                GoColor = 顏色順序[Number + 1];
            }
            if (Number == (顏色順序.Length - 1))
            {
                GoColor = 顏色順序[0];
            }
            當前顏色 = Color.Lerp(當前顏色, GoColor, 換顏色速度 * Time.deltaTime);
            if (當前顏色 == GoColor)
            {
                Number++;
            }
            if (Number > (顏色順序.Length - 1))
            {
                Number = 0;
            }
        }
    }
    void LateUpdate()
    {
        圖像.color = 當前顏色;
    }
}
