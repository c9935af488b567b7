/*
 * Starts the linked GoEraserObjectMove the first time a collider tagged Keshigomu-kun enters this
 * trigger; isHit turns later entries into no-ops, so StartMove runs once.
 */
using UnityEngine;

/// <summary>
/// 触れたらどんどん動かすぞ
/// </summary>
public class GoEraserReceiveMoveCollision : MonoBehaviour
{
    /// <summary>
    /// 移動するオブジェクト
    /// </summary>
    [SerializeField]
    [HeaderAttribute("移動するオブジェクト")]
    GoEraserObjectMove moveObj;

    /// <summary>
    /// オブジェクトを動かす処理が一回で済むかどうか
    /// </summary>
    bool isHit;

    void OnTriggerEnter(Collider _col)
    {
        if(isHit) { return; }
        if (_col.transform.tag == "Keshigomu-kun")
        {
            isHit = true;
            moveObj.StartMove();
        }
    }
}
