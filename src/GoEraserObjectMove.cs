/*
 * Moves this object along the moveTarget waypoints with iTween, chaining each finished tween to
 * the next through CompleteMove. Every frame it also turns the object toward the waypoint it is
 * heading for. Movement starts in Start, or, with isStartCollider set, when StartMove is called
 * from outside, as GoEraserReceiveMoveCollision does. With isLoop off, it stops after reaching
 * waypoint 1.
 */
using UnityEngine;

public class GoEraserObjectMove : MonoBehaviour
{
    /// <summary>
    /// コライダーを触ることで動くかどうか
    /// </summary>
    [SerializeField]
    [HeaderAttribute("コライダーによってスタートさせるかどうか")]
    bool isStartCollider;

    /// <summary>
    /// 移動終了しているかどうかのフラグ
    /// </summary>
    bool isEndMove;

    /// <summary>
    /// 移動する座標
    /// </summary>
    [SerializeField]
    [HeaderAttribute("移動するターゲット")]
    Transform[] moveTarget = new Transform[2];

    /// <summary>
    /// 移動する時間
    /// </summary>
    [HeaderAttribute("次のターゲットまでの移動時間")]
    [SerializeField]
    float moveTime = 1f;

    /// <summary>
    /// 移動のタイプ
    /// </summary>
    [HeaderAttribute("移動タイプ")]
    [SerializeField]
    iTween.EaseType moveType = iTween.EaseType.linear;

    /// <summary>
    /// Ｙ軸の回転速度
    /// </summary>
    [HeaderAttribute("回転時間")]
    [SerializeField]
    float rotTime = 5f;

    /// <summary>
    /// 移動がループするかどうか
    /// </summary>
    [HeaderAttribute("ループするかどうか")]
    [SerializeField]
    bool isLoop = true;

    /// <summary>
    /// 次の移動ターゲットの場所番号
    /// </summary>
    int nextTargetNo = 1;
    
    void Start()
    {
        if (isStartCollider == false) 
        {
            StartMove();
        }
    }

    void Update()
    {
        ChangeDirection();
    }

    /// <summary>
    /// 次の場所まで移動する処理（ターゲット番号は場外で変更）
    /// </summary>
    void MoveNextTarget()
    {
        // iTween calls CompleteMove on this gameObject when the tween ends, which keeps the route
        // going.
        iTween.MoveTo(gameObject, iTween.Hash(
                                                    "position", moveTarget[nextTargetNo].position,
                                                    "time" , moveTime,
                                                    "easetype" , moveType,
                                                    "oncomplete" , "CompleteMove",
                                                    "oncompletetarget" , gameObject
                                               ));
    }

    /// <summary>
    /// 移動完了時に次のターゲットへ進める処理
    /// </summary>
    void CompleteMove()
    {
        if (isLoop == false) 
        {
            isEndMove = true;
            return;
        }

        // Wraps around: with three targets the order runs 1, 2, 0, 1 and so on.
        nextTargetNo ++;

        if(nextTargetNo >= moveTarget.Length)
        {
            nextTargetNo = 0;
        }

        MoveNextTarget();
    }

    /// <summary>
    /// 移動しながらの向いている角度の変更
    /// </summary>
    void ChangeDirection()
    {
        if (isEndMove == false)
        {
            // Turns at most rotTime * Time.deltaTime radians per frame, about 0.083 at 5 and 60
            // frames per second; a magnitude step of 0 keeps forward's length.
            transform.rotation = Quaternion.LookRotation(Vector3.RotateTowards(transform.forward, moveTarget[nextTargetNo].position - transform.position, rotTime * Time.deltaTime, 0.0f));
        }
    }

    /// <summary>
    /// スタートのメソッドを動かすための外部公開メソッド
    /// </summary>
    public void StartMove()
    {
        // Snapping to waypoint 0 first makes the first tween run from 0 to nextTargetNo, which
        // starts at 1.
        transform.position = moveTarget[0].position;
        ChangeDirection();
        MoveNextTarget();
    }

    ///エディター上で軌跡を可視化する施し
    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        for(int i = 0; i < moveTarget.Length; i ++)
        {
            Gizmos.DrawWireSphere(moveTarget[i].position,0.1f);

            // Two waypoints get one line; more get a closed loop whose last point joins back to
            // waypoint 0.
            if (moveTarget.Length == 2)
            {
                Gizmos.DrawLine(moveTarget[0].position, moveTarget[1].position);
            }

            else
            {
                int start = i,end = i + 1;
                if (i >= moveTarget.Length - 1)
                {
                    end = 0;
                }

                Gizmos.DrawLine(moveTarget[start].position, moveTarget[end].position);
            }
        }
    }
}
