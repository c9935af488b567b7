/*
 * Drives the enemy erasers in mBattleEraserList once something tagged Keshigomu-kun touches this
 * object. Each frame it works out which player eraser is within attackLength of attackAreaPoint.
 * Each enemy that is alive, at rest and whose timer has run out then picks a target and is flung
 * toward it with a small random turn and a spin, and its timer is rearmed. IsDrop marks a fallen
 * enemy, and STATE_STOP_CHECK keeps an enemy out of the attack loop until it stops moving.
 */
using UnityEngine;

public class GoEraserAttackEraser : MonoBehaviour
{
    [SerializeField]
    GoEraserEnemy[] mBattleEraserList;
    /// <summary>
    /// Per-enemy countdown in seconds, indexed like mBattleEraserList; an enemy attacks when its
    /// entry reaches zero.
    /// </summary>
    float[] mAtaackInterval;
    Vector3 attackTargetPos;
    /// <summary>
    /// AI思考開始フラグ
    /// </summary>
    bool isStart = false;
    /// <summary>
    /// ジャンプする時の方向のブレ
    /// </summary>
    float ENEMY_DIR_TILT;
    /// <summary>
    /// 攻撃する時のインターバル
    /// </summary>
    float ATTACK_INTERVAL = 2.0f;

    /// <summary>
    /// 攻撃する方向が左右どちらかのブレ
    /// </summary>
    [HeaderAttribute("弾く方向のブレ")]
    [SerializeField]
    float ENEMY_ERROR = 5.0f;
    /// <summary>
    /// 攻撃する威力
    /// </summary>
    [SerializeField]
    [HeaderAttribute("威力")]
    float SHOOT_POWER = 150.0f;
    /// <summary>
    /// 回転する量
    /// </summary>
    [HeaderAttribute("回転量")]
    [SerializeField]
    float ROT_POWER = 50.0f;
    /// <summary>
    /// 現在攻撃対象になっている消しゴムの番号
    /// </summary>
    int nowEraserNo;
    /// <summary>
    /// 攻撃を行うエリアの起点
    /// </summary>
    [SerializeField]
    [HeaderAttribute("攻撃範囲の起点")]
    Transform attackAreaPoint;
    /// <summary>
    /// 敵が攻撃を始める起点から距離
    /// </summary>
    [HeaderAttribute("起点からの攻撃範囲距離")]
    [SerializeField]
    float attackLength;
    /// <summary>
    /// ターゲットにしているプレイヤー番号
    /// </summary>
    int targetPlayerNo;
    /// <summary>
    /// ターゲットがプレイヤーではなく近くの消しゴムかどうかを調べる
    /// </summary>
    [SerializeField]
    [HeaderAttribute("自分に向かってくるかどうか")]
    bool isAttackSelf = true;

    void Start()
    {
        //ジャンプする時の方向のブレ（度数を角度に変換して求める）
        ENEMY_DIR_TILT = 0.0174532924f * ENEMY_ERROR;
        mAtaackInterval = new float[mBattleEraserList.Length];
        for (int i = 0; i < mBattleEraserList.Length; ++i)
        {
            // Staggers the first attacks: enemies 0, 1 and 2 wait 0.5, 1.5 and 2.5 seconds of
            // countdown.
            mAtaackInterval[i] = 0.5f + i;
        }

        for (int i = 0; i < mBattleEraserList.Length; ++i)
        {
            // Every enemy starts in stop-check, so Update skips it until GoEraserEnemy sees its
            // speed at STOP_SPEED or below.
            mBattleEraserList[i].STATE_STOP_CHECK();
        }
    }

    void Update()
    {
        // Only the collision and trigger handlers below set isStart, and nothing here clears it.
        if (!isStart) { return; }
        // If only player 0 is within attackLength, it becomes the target and enemies act only on
        // turn 0; player 1 alone mirrors that. If both are within range, the target is whoever's
        // turn it is. If neither is, or a distance exactly equals attackLength, no enemy attacks
        // this frame.
        if(Vector3.Distance(SingletonCustom<GoEraserPlayerManager>.Instance.GetEraser(0).transform.position,attackAreaPoint.transform.position) < attackLength && Vector3.Distance(SingletonCustom<GoEraserPlayerManager>.Instance.GetEraser(1).transform.position,attackAreaPoint.transform.position) > attackLength)
            {
                targetPlayerNo = 0;
                if(SingletonCustom<GoEraserPlayerManager>.Instance.GetNowTurnNo() != 0) { return; }
            }
            else if(Vector3.Distance(SingletonCustom<GoEraserPlayerManager>.Instance.GetEraser(0).transform.position,attackAreaPoint.transform.position) > attackLength && Vector3.Distance(SingletonCustom<GoEraserPlayerManager>.Instance.GetEraser(1).transform.position,attackAreaPoint.transform.position) < attackLength)
                {
                    targetPlayerNo = 1;
                    if (SingletonCustom<GoEraserPlayerManager>.Instance.GetNowTurnNo() != 1) { return; }
                }
            else if(Vector3.Distance(SingletonCustom<GoEraserPlayerManager>.Instance.GetEraser(0).transform.position,attackAreaPoint.transform.position) < attackLength && Vector3.Distance(SingletonCustom<GoEraserPlayerManager>.Instance.GetEraser(1).transform.position,attackAreaPoint.transform.position) < attackLength)
                {
                    targetPlayerNo = SingletonCustom<GoEraserPlayerManager>.Instance.GetNowTurnNo();
                }
                else
                {
                    return;
                }
        for (int i = 0; i < mBattleEraserList.Length; ++i)
        {
            //消しゴム群が死んでいるか調べる
            if (mBattleEraserList[i].IsDrop()) { continue; }

            //攻撃しようとしている対象が全滅しているかを調べる
            if (mBattleEraserList[i].IsStopCheck() || IsAllDestroyOtherThanMyOwn(i))
            {
                continue;
            }

            mAtaackInterval[i] -= Time.deltaTime;
            if (mAtaackInterval[i] <= 0.0f)
            {
                bool isTargetSelected = false;
                while (!isTargetSelected)
                {
                    // CalcManager.mCalcFloat is shared scratch. It first holds the shot speed, 150
                    // / 17 ≈ 8.82 by default, which scales the direction. It is then reused for
                    // the random angle, so those steps must stay in this order.
                    CalcManager.mCalcFloat = SHOOT_POWER / 17.0f;

                    // Aims at a player when no other enemy is standing, or on a 50% roll while
                    // player eraser 0 has not dropped; the int Random.Range(0, 2) returns 0 or 1.
                    if (IsAllDestroyOtherThanMyOwn(i,false) || (Random.Range(0, 2) == 0 && !SingletonCustom<GoEraserPlayerManager>.Instance.GetEraser(0).IsDrop()))
                    {
                        if(isAttackSelf)
                        {
                            attackTargetPos = SingletonCustom<GoEraserPlayerManager>.Instance.GetEraser(targetPlayerNo).transform.position;
                        }
                        else
                        {
                            attackTargetPos = SingletonCustom<GoEraserPlayerManager>.Instance.GetEraser(targetPlayerNo).transform.position;
                        }
                        isTargetSelected = true;
                    }
                    else
                    {
                        bool isRetry = false;
                        do
                        {
                            // Without this guard the do-while could not end when no other live
                            // enemy exists; the retry goes back to the outer loop instead.
                            if(IsAllDestroyOtherThanMyOwn(i) || IsAllDestroyOtherThanMyOwn(i,false))
                            {
                                Debug.Log("["+ i + "] : 無限ループのため対象を再照合する");
                                isRetry = true;
                                break;
                            }
                            //自身と死亡している消しゴム群を避けながら攻撃対象を選択
                            nowEraserNo = Random.Range(0, mBattleEraserList.Length);
                        } while (nowEraserNo == i || mBattleEraserList[nowEraserNo].IsDrop());
                        if (isRetry)
                        {
                            continue;
                        }
                        // With isAttackSelf set the enemy still aims at the target player; only
                        // when it is cleared does it aim at the drawn enemy.
                        if (isAttackSelf)
                        {
                            attackTargetPos = SingletonCustom<GoEraserPlayerManager>.Instance.GetEraser(targetPlayerNo).transform.position;
                        }
                        else
                        {
                            attackTargetPos = mBattleEraserList[nowEraserNo].transform.position;
                        }
                        isTargetSelected = true;
                    }
                }

                    //攻撃対象に向かって弾く方向と力を調整する
                    CalcManager.mCalcVector3 = Vector3.Normalize(attackTargetPos - mBattleEraserList[i].transform.position) * CalcManager.mCalcFloat;

                    //上記の力でベクトルを回転、ブレを残す
                    Vector3 shootPower = CalcManager.mCalcVector3;
                    // With ENEMY_ERROR at 5, ENEMY_DIR_TILT is about 0.0873 radians, so the shot
                    // turns by up to about 5 degrees either way.
                    CalcManager.mCalcFloat = Random.Range(-ENEMY_DIR_TILT, ENEMY_DIR_TILT);
                    // Rotates the shot in the XZ plane; for example, (8.82, 0, 0) turned by 0.05
                    // rad becomes about (8.81, 0, 0.44), the same length slightly off line.
                    shootPower.x = CalcManager.mCalcVector3.x * Mathf.Cos(CalcManager.mCalcFloat) - CalcManager.mCalcVector3.z * Mathf.Sin(CalcManager.mCalcFloat);
                    shootPower.z = CalcManager.mCalcVector3.x * Mathf.Sin(CalcManager.mCalcFloat) + CalcManager.mCalcVector3.z * Mathf.Cos(CalcManager.mCalcFloat);
                    shootPower.y = 0.0f;

                    //消しゴムを攻撃対象に向かって方向を調整し、ブレも乗せて弾く
                    mBattleEraserList[i].rigidbody.velocity = shootPower;
                    // The Y spin is CalcManager.Length of the zero vector and shootPower, times
                    // ROT_POWER. X and z are then cleared, and the result is negated and
                    // quadrupled.
                    CalcManager.mCalcVector3.y = CalcManager.Length(CalcManager.mVector3Zero, shootPower) * ROT_POWER;
                    CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.z = 0f;
                    mBattleEraserList[i].rigidbody.angularVelocity = CalcManager.mCalcVector3 * -4f;
                    // Back to stop-check, so the loop ignores this enemy until it has come to rest
                    // again.
                    mBattleEraserList[i].STATE_STOP_CHECK();

                    //xyが逆に行く時がありスタックすることがたまにあるため、一回だけじゃなくてもう一回やっておく
                    mBattleEraserList[i].STATE_STOP_CHECK();
                    // The next attack waits a random 1 to ATTACK_INTERVAL (2) seconds of
                    // countdown.
                    mAtaackInterval[i] = Random.Range(1.0f, ATTACK_INTERVAL);
            }
        }
    }

    /// <summary>
    /// 自分以外の消しゴム群が全滅しているかを調べる
    /// </summary>
    /// <param name="_no">自分の番号</param>
    /// <returns>攻撃を仕掛けるかのフラグ</returns>
    public bool IsAllDestroyOtherThanMyOwn(int _no ,bool _includingPlayer = true)
    {
        // The player checked is the one in targetPlayerNo; with _includingPlayer false, only the
        // other enemies count. Returns true only if every enemy except _no has dropped, which
        // includes a list holding just _no.
        if (_includingPlayer && !SingletonCustom<GoEraserPlayerManager>.Instance.GetEraser(targetPlayerNo).IsDrop()) { return false; }
        for (int i = 0; i < mBattleEraserList.Length; ++i)
        {
            if (i != _no && !mBattleEraserList[i].IsDrop()) { return false; }
        }

        return true;
    }

    void OnCollisionEnter(Collision _col)
    {
        // Contact with a Keshigomu-kun tag, by collision or trigger, switches the AI on.
        if (_col.transform.tag == "Keshigomu-kun")
        {
            isStart = true;
        }
    }

    void OnTriggerEnter(Collider _col)
    {
        if (_col.transform.tag == "Keshigomu-kun")
        {
            isStart = true;
        }
    }
}
