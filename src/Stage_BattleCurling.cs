/*
 * Scores a curling-style battle by each eraser's distance from this object's position. Update
 * waits until the player manager reports that all players have stopped, then measures every eraser
 * once and turns the distances into points through the ring tables. It writes the points to the
 * score texts and, when no stock is left, ranks the players or declares a draw and clears the
 * game. isScoreUpdate limits the measurement to once per stop and resets as soon as anyone moves.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage_BattleCurling : MonoBehaviour
{
  [SerializeField]
  [Header("スコアテキスト")]
  private TextMesh[] scoreText;

  /// <summary>
  /// Overwritten for each eraser with its flattened distance; the casts reach 1.5 times this value.
  /// </summary>
  private float checkDistance = 2;
  private Vector3 targetDir;

  [Header("計測サイズ(横幅)")]
  [SerializeField]
  private float checkSize = 1;
  /// <summary>
  /// Ends of a segment checkSize wide, swept as a capsule toward each eraser.
  /// </summary>
  private Vector3[] capsuleCastPoint = new Vector3[2];

  private List<PlayerData> playerData = new List<PlayerData>();
  private List<ScoreData> scoreData = new List<ScoreData>();

  /// <summary>
  /// Points per ring, paired by index with CIRCLE_INTERVAL, so it needs at least as many entries.
  /// </summary>
  [SerializeField]
  [Header("ポイントリスト")]
  private int[] POINT_LIST = new int[] { 50, -10, 20, 10 };

  /// <summary>
  /// Ring radii, read in order by SeekGetPoint, so they must ascend for the innermost ring to match
  /// first.
  /// </summary>
  [SerializeField]
  [Header("円の間隔")]
  private float[] CIRCLE_INTERVAL = new float[] { 0.233f, 1.086f, 1.555f, 2.016f };

  private RaycastHit checkData;
  private Rigidbody[] eraserList;
  private bool isScoreUpdate = false;

  void Update()
  {
    // ゲームが終わっていたら処理をスキップ
    if (SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()) return;

    // 一人でも動いていたらまだ確認しない
    if (SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop())
    {
      // スコアを取得してない場合は計算してスコア更新
      if (!isScoreUpdate)
      {
        eraserList = SingletonCustom<Challenge_PlayerManager>.Instance.GetEraserList();

        //前回の計測結果をリセット
        playerData.Clear();

        //全プレイヤーを非表示
        for (int i = 0; i < eraserList.Length; i++) eraserList[i].gameObject.SetActive(false);

        //プレイヤー分実行
        for (int i = 0; i < eraserList.Length; i++)
        {
          //判定用に座標を変更する
          CalcManager.mCalcVector3 = eraserList[i].transform.position;
          // Flattening to this object's height makes every distance below horizontal.
          CalcManager.mCalcVector3.y = this.transform.position.y;

          //円外だったら
          if (eraserList[i].transform.position.y < this.transform.position.y - 1.0f)
          {
            //特例 円外の距離は最大
            playerData.Add(new PlayerData(int.Parse(eraserList[i].name[eraserList[i].name.Length - 1].ToString()),
                                            CalcManager.Length(transform.position, CalcManager.mCalcVector3),
                                            CalcManager.mCalcVector3));
          }
          //円内だったら
          else
          {
            //リストに入れる
            eraserList[i].gameObject.SetActive(true);
            // Only this eraser is active at this point, so the casts below can hit it but not the
            // other erasers.
            checkDistance = CalcManager.Length(transform.position, CalcManager.mCalcVector3);
            targetDir = (CalcManager.mCalcVector3 - transform.position).normalized;

            //カプセルキャスト用の座標
            capsuleCastPoint[0] = Vector3.left * checkSize * 0.5f;
            capsuleCastPoint[1] = Vector3.right * checkSize * 0.5f;

            //角度の計算
            CalcManager.mCalcFloat = Mathf.Atan2(targetDir.x, targetDir.z) * Mathf.Rad2Deg;

            //それぞれを回転させる
            capsuleCastPoint[0] = CalcManager.PosRotation2D(capsuleCastPoint[0], CalcManager.mVector3Zero, CalcManager.mCalcFloat, CalcManager.AXIS.Y);
            // Both ends are turned by the Atan2(x, z) yaw so that the segment lies across the
            // direction to the eraser. The loop below then pulls them 0.2 behind the center.
            capsuleCastPoint[1] = CalcManager.PosRotation2D(capsuleCastPoint[1], CalcManager.mVector3Zero, CalcManager.mCalcFloat, CalcManager.AXIS.Y);

            //二個のポイントを方向ベクトルに向けて少し下げる
            for (int j = 0; j < capsuleCastPoint.Length; j++)
              capsuleCastPoint[j] -= targetDir.normalized * 0.2f;

            //最開始地点計測
            if (Physics.CapsuleCast(transform.position + capsuleCastPoint[0], transform.position + capsuleCastPoint[1],
                                    0.1f, targetDir,
                                    out checkData, checkDistance * 1.5f))
            {
              // A capsule hit records the distance to the first surface met; otherwise the
              // flattened center is used. The player number is the last character of the eraser's
              // name, so names must end in a digit, and anything else throws.
              playerData.Add(new PlayerData(int.Parse(eraserList[i].name[eraserList[i].name.Length - 1].ToString()), CalcManager.Length(transform.position, checkData.point), checkData.point));
            }
            else
            {
              playerData.Add(new PlayerData(int.Parse(eraserList[i].name[eraserList[i].name.Length - 1].ToString()), CalcManager.Length(transform.position, CalcManager.mCalcVector3), CalcManager.mCalcVector3));
            }

            //カプセルがだめならレイキャストで計測
            if (Physics.Raycast(transform.position, targetDir, out checkData, checkDistance * 1.5f) &&
                CalcManager.Length(transform.position, checkData.point) <= playerData[playerData.Count - 1].distance)
            {
              // The center-line ray, then the flattened center, replace the stored distance when
              // they are not farther, so the smallest of the three candidates is kept. hitPosSub
              // is set only here and stays (0,0,0) otherwise.
              playerData[playerData.Count - 1].distance = CalcManager.Length(transform.position, checkData.point);
              playerData[playerData.Count - 1].hitPosSub = checkData.point;
            }

            if (CalcManager.Length(transform.position, CalcManager.mCalcVector3) <= playerData[playerData.Count - 1].distance)
            {
              playerData[playerData.Count - 1].distance = CalcManager.Length(transform.position, CalcManager.mCalcVector3);
              playerData[playerData.Count - 1].hitPos = CalcManager.mCalcVector3;
            }

            //輪唱を解除
            eraserList[i].gameObject.SetActive(false);
          }
        }

        //全プレイヤーを再表示
        for (int i = 0; i < eraserList.Length; i++) eraserList[i].gameObject.SetActive(true);

        // Holds one entry for each player number from 0 to GetPlayerNum() - 1; measurements for
        // any other number add nothing.
        scoreData.Clear();
        //ポイント確認しやすいようにリストに格納
        for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++)
          scoreData.Add(new ScoreData(i, 0));

        //獲得ポイントを加算
        for (int i = 0; i < playerData.Count; i++)
          for (int j = 0; j < scoreData.Count; j++)
          {
            if (playerData[i].playerNo == scoreData[j].playerNo)
              scoreData[j].point += SeekGetPoint(playerData[i].distance);
          }

        //スコアを表示
        for (int i = 0; i < scoreData.Count; i++)
        {
          Debug.Log("順位" + (i + 1) + " : No." + scoreData[i].playerNo + " : ポイント = " + scoreData[i].point);
          scoreText[scoreData[i].playerNo].text = scoreData[i].point + "点";
        }

        //最終点を確認する
        if (SingletonCustom<Challenge_PlayerManager>.Instance.GetTotalStockNum() == 0)
        {
          // List.Sort is not stable, so tied players may come out in either order.
          scoreData.Sort(CompareByPoint);

          // 勝敗判定
          if (CheckDraw())    // 引き分け
            SingletonCustom<Challenge_StageManager>.Instance.SetIsDraw(true);
          else
          {
            // An entry tied with the one before it reuses the rank stored at index i - 1 of the
            // stage manager's rank data. Any other entry is passed by player number alone.
            for (int i = 0; i < scoreData.Count; i++)
            {
              // 順位同じなら
              if (i != 0 && scoreData[i].point == scoreData[i - 1].point)
                // 順位履歴から同じ順位を呼び出して順位を追加
                SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(i, SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[i - 1].rank, scoreData[i].playerNo);
              else
                // 違うなら通常通りに順位追加
                SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(scoreData[i].playerNo);
            }
          }
          SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
        }
        isScoreUpdate = true;
      }
    }
    else isScoreUpdate = false;
  }

  // 引き分け判定
  bool CheckDraw()
  {
    // 同点の順位がない場合は引き分け以外なので処理抜け
    for (int i = 0; i < scoreData.Count - 1; i++)
      if (scoreData[i].point != scoreData[i+1].point)
        return false;

    // Reached only when every neighbouring pair is equal, and also with zero or one player.
    // Example: 30, 30, 30 is a draw; 30, 30, 10 is not and goes to ranking.
    return true;
  }

  /// <summary>
  /// Returns the points of the first ring whose radius is at least the distance. Example: 1.2 skips
  /// 0.233 and 1.086 and matches 1.555, giving 20; anything past 2.016 gives 0.
  /// </summary>
  float SeekGetPoint(float _distance)
  {
    for (int i = 0; i < CIRCLE_INTERVAL.Length; i++)
      if (_distance <= CIRCLE_INTERVAL[i])
        return POINT_LIST[i];

    return 0;
  }

  public class PlayerData
  {
    public int playerNo;
    public float distance;
    public Vector3 hitPos;
    public Vector3 hitPosSub;

    public PlayerData(int _playerNo, float _distance, Vector3 _hitPos)
    {
      this.playerNo = _playerNo;
      this.distance = _distance;
      this.hitPos = _hitPos;
    }
  }

  public class ScoreData
  {
    public int playerNo;
    public float point;

    public ScoreData(int _playerNo, float _point)
    {
      this.playerNo = _playerNo;
      this.point = _point;
    }
  }
  
  /// <summary>
  /// Sorts in descending order: a 50 and b 20 give -1, so a comes first.
  /// </summary>
  static int CompareByPoint(ScoreData a, ScoreData b)
  {
    //ランキングを降順(大きい順)でソート
    if (a.point > b.point) return -1;
    if (a.point < b.point) return 1;
    return 0;
  }

  /// <summary>
  /// Draws the last measurement in the editor: a circle of the measured radius for each player and
  /// small spheres at hitPos and at hitPosSub. Player numbers above 3 keep whatever colour was set
  /// last.
  /// </summary>
  void OnDrawGizmos()
  {
    for (int i = 0; i < playerData.Count; i++)
    {
      switch (playerData[i].playerNo)
      {
        case 0: Gizmos.color = Color.green; break;
        case 1: Gizmos.color = Color.red; break;
        case 2: Gizmos.color = Color.blue; break;
        case 3: Gizmos.color = Color.yellow; break;
      }
      Gizmos.DrawWireSphere(transform.position, playerData[i].distance);
      Gizmos.DrawWireSphere(playerData[i].hitPos, 0.05f);
      Gizmos.color += Color.gray;
      Gizmos.DrawWireSphere(playerData[i].hitPosSub, 0.075f);
    }
  }
}
