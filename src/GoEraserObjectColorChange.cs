/*
 * At start, when isChangeColor is set, gives this renderer a random material from colorMaterial;
 * the int Random.Range excludes its upper bound, so every index is valid.
 */
using UnityEngine;

public class GoEraserObjectColorChange : MonoBehaviour
{
    /// <summary>
    /// 変更する色のマテリアル
    /// </summary>
    [SerializeField]
    [HeaderAttribute("色変更のためのマテリアル")]
    Material[] colorMaterial;
    /// <summary>
    /// 色を変更するかどうか
    /// </summary>
    [SerializeField]
    [HeaderAttribute("ランダムで色を変更")]
    bool isChangeColor= true;

    void Start()
    {
        if(isChangeColor)
        {
            GetComponent<Renderer>().material = colorMaterial[Random.Range(0, colorMaterial.Length)];
        }
    }
}
