/*
 * Decides when a single-player challenge stage is cleared or failed. STATE_CLEAR_CHECK reads the
 * clear type of the selected challenge from Challenge_Data and installs the matching check as the
 * current state through SetState from StateBaseClass. Each check reads the inspector settings,
 * this stage's target and object arrays and the player, stage, basket and enemy managers. It
 * reports the result through Challenge_StageManager.SetGameClear or SetGameFailed. Most checks
 * then call SetState(null); the point, fall-out and time checks stay installed and keep
 * re-evaluating.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Challenge_Stage : StateBaseClass
{
  [Label("プレイヤー生成アンカー")]
  public GameObject[] mPlayerAnchor;
  
  [Label("ターゲット")]
  [SerializeField]
  private Challenge_Object[] mTarget;

  [Label("オブジェクト")]
  [SerializeField]
  private Challenge_Object[] mObject;
  private List<Challenge_Object> mObjectTemp;

  [SerializeField]
  [Label("倒れる判定用角度")]
  private Vector3 mFallRot;

  [Label("倒れる判定用基準座標")]
  [SerializeField]
  private Transform mFallAnchor;

  /// <summary>
  /// -1 is replaced by the target count in Init. A value of 0 lets the fall check pass as soon as
  /// its stop guards pass.
  /// </summary>
  [SerializeField]
  [Label("倒す数")]
  private int QUOTA_FALL_NUM = -1;
  /// <summary>
  /// Recounted from zero on every fall check, so a target that stands back up no longer counts.
  /// </summary>
  private int mFallNum;

  [Label("プレイヤー座標リセット")]
  [SerializeField]
  private bool PLAYER_RESET_POS = false;

  [SerializeField]
  [Label("ポイント獲得エリア")]
  private Challenge_GetPoint[] mGetPoint;

  [SerializeField]
  [Label("クリアポイント")]
  private int CLEAR_POINT;
  private int mTotalPoint;

  [SerializeField]
  [Label("最高獲得可能得点")]
  private int HIGHEST_POINT;

  [Label("プレイヤー残留")]
  [SerializeField]
  private bool PLAYER_STAY = false;

  [SerializeField]
  [Label("残留時リジットボディ追加")]
  private bool PLAYER_STAY_ADD_RIGIDBODY = false;

  [Label("判定用角度")]
  [SerializeField]
  private Vector3 mCheckRot;

  [SerializeField]
  [Label("敵フラグ")]
  private bool ENEMY_FLG = false;

  [Label("停止再チェック")]
  [SerializeField]
  private bool NOT_AGAIN_STOP_CHECK = false;

  [Label("プレイヤー落下NGフラグ")]
  public bool PLAYER_DROP_NG = false;

  [Label("防衛チャレンジ")]
  public bool DEFENSE_CHALLENGE = false;
  
  [Label("弾きタイムラグなし")]
  [SerializeField]
  private bool NOT_SHOT_INTERVAL = false;

  [Label("クリア時間")]
  [SerializeField]
  private float CLEAR_TIME;
  private float mClearTime = 0;

  [Label("開始遅延時間(範囲)")]
  [SerializeField]
  private Vector2 START_DELAY_TIME;

  [Label("リトライ時演出")]
  [SerializeField]
  private bool RESTART_DIRECTION = false;

  [Label("スタート演出短縮")]
  [SerializeField]
  private bool SHORT_RESTART_DIRECTION = false;

  [Header("プレイヤー固定")]
  [SerializeField]
  private PLAYER_CONSTRAINTS mPlayerConstraints;
  /// <summary>
  /// Per-axis freeze settings returned by the IsFreeze getters; the constructor's defaults freeze
  /// position x and z and rotation y.
  /// </summary>
  [Serializable]
  class PLAYER_CONSTRAINTS
  {
    public bool px;
    public bool py;
    public bool pz;
    public bool rx;
    public bool ry;
    public bool rz;

    PLAYER_CONSTRAINTS()
    {
      px = true;
      py = false;
      pz = true;
      rx = false;
      ry = true;
      rz = false;
    }
  }

  /// <summary>
  /// -1 is replaced in Init by the target count, so by default the basket count must reach the
  /// number of targets.
  /// </summary>
  [SerializeField]
  [Label("回収数")]
  private int CLEAR_GATHER_NUM = -1;

  [SerializeField]
  [Label("停止時間制限")]
  private float STOP_TIME_LIMIT = -1;

  /// <summary>
  /// Resolves the -1 quotas against mTarget.Length, so it must run before any check. Example: 4
  /// targets with QUOTA_FALL_NUM -1 give a quota of 4.
  /// </summary>
  public override void Init()
  {
    base.Init();

    //-1なら全部
    if (QUOTA_FALL_NUM == -1) QUOTA_FALL_NUM = mTarget.Length;

    //-1なら全部
    if (CLEAR_GATHER_NUM == -1) CLEAR_GATHER_NUM = mTarget.Length;
  }

  /// <summary>
  /// Type 0, and any value outside 1 to 11, leaves the current state unchanged; type 1 installs a
  /// check that does nothing.
  /// </summary>
  public void STATE_CLEAR_CHECK()
  {
    switch (Challenge_Data.mChallengeData[Challenge_Data.GetSelectChallengeNo()].mClearType)
    {
      case 0: break;
      case 1: SetState(StateSoccerChallengeEC); break;
      case 2: SetState(StateDestroyChallengeEC);break;
      case 3: SetState(StateFallChallengeEC); break;
      case 4: SetState(StateFallOutChallengeEC); break;
      case 5: SetState(StateGetPointChallengeEC); break;
      case 6: SetState(StateRotChallengeEC); break;
      case 7: SetState(StateAllDeleteChallengeEC);break;
      case 8: SetState(StateBasketGatherChallengeEC); break;
      case 9: SetState(StateShootExhaustivelyChallengeEC); break;
      case 10: SetState(StateEnemyDestroyChallengeEC); break;
      case 11: SetState(StateTimeChallengeEC); break;
    }
  }

  void StateSoccerChallengeEC()
  {
  }

  /// <summary>
  /// Returns while any object still moves or the player's eraser has dropped under the drop-NG or
  /// no-reset setting. In those settings it also waits while the eraser is neither stopped nor on
  /// standby. After that every target must report IsDrop; with no targets the stage clears once the
  /// guard passes.
  /// </summary>
  void StateDestroyChallengeEC()
  {
    if (!IsAllStop() || IsPlayerDropNG() && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsDrop() ||
    !IsPlayerResetPos() && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsDrop() ||
    (!IsPlayerResetPos() || IsPlayerDropNG()) && (!SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStop() && !SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStandby())) return;

    for (int i = 0; i < mTarget.Length; i++)
      if (!mTarget[i].IsDrop()) return;

    SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
    SetState(null);
  }

  /// <summary>
  /// Uses the same stop and drop guards as the destroy check but skips the eraser-motion test.
  /// </summary>
  void StateFallChallengeEC()
  {
    if (!IsAllStop() || IsPlayerDropNG() && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsDrop() ||
      !IsPlayerResetPos() && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsDrop()) return;

    mFallNum = 0;
    // A target counts as fallen when any axis, read as 0..360 by GetNegativeNumberRotation,
    // lies between the threshold and 360 minus it, or when it sinks to the anchor height. Example:
    // mFallRot.x 45 counts x from 45 up to 315.
    for (int i = 0; i < mTarget.Length; i++)
      if ((mTarget[i].transform.GetNegativeNumberRotation().x >= mFallRot.x && mTarget[i].transform.GetNegativeNumberRotation().x <= 360 - mFallRot.x) ||
          (mTarget[i].transform.GetNegativeNumberRotation().y >= mFallRot.y && mTarget[i].transform.GetNegativeNumberRotation().y <= 360 - mFallRot.y) ||
          (mTarget[i].transform.GetNegativeNumberRotation().z >= mFallRot.z && mTarget[i].transform.GetNegativeNumberRotation().z <= 360 - mFallRot.z) ||
          (mFallAnchor != null && mTarget[i].transform.position.y <= mFallAnchor.position.y)) mFallNum++;

    // Example: 5 targets with a quota of 3; three tilted or sunk targets clear the stage on this
    // call.
    if (mFallNum >= QUOTA_FALL_NUM)
    {
      SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
      SetState(null);
    }
  }

  /// <summary>
  /// Never calls SetState(null), so it keeps judging after a result. IsStopCheck puts the player
  /// manager into restart wait, and the wait is lifted once IsStopDecision confirms the stop and
  /// the shot has been judged.
  /// </summary>
  public void StateGetPointChallengeEC()
  {
    if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStopCheck())
      SingletonCustom<Challenge_PlayerManager>.Instance.SetRestartWaitFlg(true);

    mTotalPoint = 0;
    for (int i = 0; i < mGetPoint.Length; i++) mTotalPoint += mGetPoint[i].GetPoint();

    Debug.Log("mTotalPoint = " + mTotalPoint);

    //停止したらかくにん
    if (SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStopDecision())
    {
      // Fails when even the best score on the stocked shots plus one cannot reach the goal.
      // Example: CLEAR_POINT 100, total 30, HIGHEST_POINT 20, stock 2: 30 + 20 × 3 = 90 < 100, so
      // the game fails.
      if (mTotalPoint + (HIGHEST_POINT * (SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum() + 1)) < CLEAR_POINT)
      {
        Debug.Log("mTotalPoint = " + mTotalPoint);
        Debug.Log("Stock = " + SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum());
        SingletonCustom<Challenge_StageManager>.Instance.SetGameFailed(true);
      }

      if (mTotalPoint >= CLEAR_POINT)
      {
        SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
      }
      SingletonCustom<Challenge_PlayerManager>.Instance.SetRestartWaitFlg(false);
    }
  }

  /// <summary>
  /// Clears while every target has settled and none is deactivated. It stays the current state,
  /// which keeps the IsState test in IsDefenseChallengeFinish true.
  /// </summary>
  void StateFallOutChallengeEC()
  {
    if (!IsTargetAllStop()) return;
    if (!IsTargetAllActive()) return;
    SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
  }

  /// <summary>
  /// This is the inverse of the fall test. A target whose x, y or z reading lies between mCheckRot
  /// and 360 minus it counts as tipped and blocks the clear. Example: mCheckRot.z 30 lets z
  /// readings below 30 or above 330 pass, while 40 returns.
  /// </summary>
  void StateRotChallengeEC()
  {
    if (!IsAllStop()) return;

    for (int i = 0; i < mTarget.Length; i++) if ((mTarget[i].transform.GetNegativeNumberRotation().x >= mCheckRot.x && mTarget[i].transform.GetNegativeNumberRotation().x <= 360 - mCheckRot.x) ||
          (mTarget[i].transform.GetNegativeNumberRotation().y >= mCheckRot.y && mTarget[i].transform.GetNegativeNumberRotation().y <= 360 - mCheckRot.y) ||
          (mTarget[i].transform.GetNegativeNumberRotation().z >= mCheckRot.z && mTarget[i].transform.GetNegativeNumberRotation().z <= 360 - mCheckRot.z)) return;
    
    SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
    SetState(null);
  }

  /// <summary>
  /// With no targets, only the two stop conditions decide the clear.
  /// </summary>
  void StateAllDeleteChallengeEC()
  {
    if (!IsAllStop() || !SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStop()) return;

    for (int i = 0; i < mTarget.Length; i++) if (mTarget[i].gameObject.activeSelf) return;

    SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
    SetState(null);
  }

  void StateBasketGatherChallengeEC()
  {
    if (SingletonCustom<Challenge_BasketGather>.Instance.GetGatherNum() < CLEAR_GATHER_NUM) return;
    SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
    SetState(null);
  }

  /// <summary>
  /// Clears once objects are still, the stock count is below zero and the eraser has stopped; this
  /// check never fails.
  /// </summary>
  void StateShootExhaustivelyChallengeEC()
  {
    if (!IsAllStop()) return;
    if ((SingletonCustom<Challenge_PlayerManager>.Instance.GetStockNum() < 0 && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStop()))
    {
      SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
      SetState(null);
    }
  }

  void StateEnemyDestroyChallengeEC()
  {
    if (!SingletonCustom<Challenge_EnemyManager>.Instance.IsAllEnemyDestroy()) return;
    SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
    SetState(null);
  }

  /// <summary>
  /// Returns while the eraser moves or a drop rule applies, so time only accumulates while the
  /// eraser is stopped or on standby.
  /// </summary>
  void StateTimeChallengeEC()
  {
    if ((!SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStop() && !SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsStandby()) || 
      (IsPlayerDropNG() && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsDrop() ||
      !IsPlayerResetPos() && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser().IsDrop())) return;

    if(!SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg()) mClearTime = 0;
    mClearTime += Time.deltaTime;

    if (mClearTime >= CLEAR_TIME){
      SingletonCustom<Challenge_StageManager>.Instance.GetCountDown().SetNumber("0", -1, NumberSpriteManager.FONT_TYPE.MAX);
      SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
    }
    else if (CLEAR_TIME - mClearTime <= 5)
    {
      // Shows the whole seconds left plus one during the last five. Example: CLEAR_TIME 30 and
      // mClearTime 26.3 leave 3.7, shown as 4.
      SingletonCustom<Challenge_StageManager>.Instance.GetCountDown().SetNumber(((int)(CLEAR_TIME - mClearTime) + 1).ToString(), -1, NumberSpriteManager.FONT_TYPE.MAX);
    }

    // With targets present, destroying them all also clears the stage through the destroy check,
    // and that path also calls SetState(null).
    if (mTarget.Length > 0) StateDestroyChallengeEC();
  }

  public bool IsTargetAllActive()
  {
    for (int i = 0; i < mTarget.Length; i++)
      if (!mTarget[i].gameObject.activeSelf) return false;

    return true;
  }

  /// <summary>
  /// A dropped target counts as settled whether or not it is stopped; an empty array returns true.
  /// </summary>
  public bool IsTargetAllStop()
  {
    for (int i = 0; i < mTarget.Length; i++) 
      if (!mTarget[i].IsDrop() && !mTarget[i].IsStop()) return false;

    return true;
  }

  /// <summary>
  /// Reads mObject, including entries appended by AddObject, not mTarget.
  /// </summary>
  public bool IsAllStop()
  {
    for (int i = 0; i < mObject.Length; i++)
      if (!mObject[i].IsDrop() && !mObject[i].IsStop()) return false;

    return true;
  }

  public bool IsPlayerStay()
  {
    return PLAYER_STAY;
  }

  /// <summary>
  /// Returns true at once when neither the fall-out state nor the defense flag applies. Otherwise
  /// it uses the same test as the fall-out clear.
  /// </summary>
  public bool IsDefenseChallengeFinish()
  {
    if (IsState(StateFallOutChallengeEC) || DEFENSE_CHALLENGE)
      return IsTargetAllStop() && IsTargetAllActive();

    return true;
  }

  public bool IsEnemy()
  {
    return ENEMY_FLG;
  }

  public bool IsNotAgainStopCheck()
  {
    return NOT_AGAIN_STOP_CHECK;
  }

  public bool IsPlayerDropNG()
  {
    return PLAYER_DROP_NG;
  }

  public bool IsPlayerResetPos()
  {
    return PLAYER_RESET_POS;
  }

  public bool IsPlayerStayAddRigidbody()
  {
    return PLAYER_STAY_ADD_RIGIDBODY;
  }

  public bool IsDefenseChallenge()
  {
    return DEFENSE_CHALLENGE;
  }

  public float GetStopTimeLimit()
  {
    return STOP_TIME_LIMIT;
  }

  public bool IsNotShotInterval()
  {
    return NOT_SHOT_INTERVAL;
  }

  public float GetStartDelayTime()
  {
    return UnityEngine.Random.Range(START_DELAY_TIME.x, START_DELAY_TIME.y);
  }

  public bool IsRestartDirection()
  {
    return RESTART_DIRECTION;
  }

  public bool IsShortStartDirection()
  {
    return SHORT_RESTART_DIRECTION;
  }

  public bool IsFreezePX()
  {
    return mPlayerConstraints.px;
  }

  public bool IsFreezePY()
  {
    return mPlayerConstraints.py;
  }

  public bool IsFreezePZ()
  {
    return mPlayerConstraints.pz;
  }

  public bool IsFreezeRX()
  {
    return mPlayerConstraints.rx;
  }

  public bool IsFreezeRY()
  {
    return mPlayerConstraints.ry;
  }

  public bool IsFreezeRZ()
  {
    return mPlayerConstraints.rz;
  }

  /// <summary>
  /// Rebuilds mObject as the current entries followed by _obj, so later IsAllStop calls wait for
  /// the added objects too. Duplicates are kept. A new array is assigned, so arrays handed out
  /// earlier by GetObjectList keep their old contents.
  /// </summary>
  public void AddObject(Challenge_Object[] _obj)
  {
    if (mObjectTemp == null) mObjectTemp = new List<Challenge_Object>();
    mObjectTemp.Clear();
    for (int i = 0; i < mObject.Length; i++) mObjectTemp.Add(mObject[i]);
    for (int i = 0; i < _obj.Length; i++) mObjectTemp.Add(_obj[i]);
    mObject = mObjectTemp.ToArray();
  }

  public Challenge_Object[] GetObjectList()
  {
    return mObject;
  }
}
