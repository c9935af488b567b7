/*
 * Holds moveObj and speed as inspector fields; Start and Update are empty, so nothing in the
 * component reads them.
 */
using UnityEngine;

public class GoEraserObjectTracking : MonoBehaviour
{
    /// <summary>
    /// 移動させたいオブジェクト
    /// </summary>
    [SerializeField]
    [HeaderAttribute("移動させるオブジェクト")]
    GameObject moveObj;

    /// <summary>
    /// どのぐらいの速度で動かすかどうか
    /// </summary>
    [SerializeField]
    [HeaderAttribute("速度")]
    float speed = 1f;
    
    void Start()
    {
    
    }
    
    void Update()
    {
    
    }
}
