/*
 * Runs a goal match with one goal area per player, goal i belonging to player i. When all pieces
 * stop, the first goal area reporting a hit credits the player whose turn that area recorded and
 * debits the goal's owner. A player reaching clearNeedNum is ranked in finishing order, their
 * piece is cleared and their goal lid is moved to its anchor. Each frame it also returns a dropped
 * ball to this transform and ends the game once at most one player is still short of the target.
 */
using UnityEngine;

public class Stage_SoccerFour : MonoBehaviour {

	[SerializeField]
	[HeaderAttribute("ゴール判定")]
	Challenge_HitCheck[] goalCheck;						//ゴール判定

	int[] goalCnt;										//ゴールカウント

	[SerializeField]
	[HeaderAttribute("サッカーボール")]
	Challenge_Object soccerBall;							//サッカーボール

	int isFinishNum;										//ゴールした回数

	[SerializeField]
	[HeaderAttribute("ゴール回数テキスト")]
	TextMesh[] goalNumText;//ゴール回数テキスト

	[SerializeField]
	[HeaderAttribute("クリアに必要なゴール数")]
	int clearNeedNum = 3;									//クリアに必要なゴール数

	[SerializeField]
	[HeaderAttribute("ゴールの蓋")]
	GameObject[] goalLid;								//ゴールの蓋

	[SerializeField]
	[HeaderAttribute("ゴールの蓋移動アンカー")]
	GameObject[] goalLidMoveAnchor;						//ゴールの蓋移動アンカー

	bool[] isMoveGoalLid;								//ゴールの蓋を動かすかどうか

	/// <summary>
	/// Next finishing rank to hand out, rising by one each time a player reaches clearNeedNum.
	/// </summary>
	int rank;											//現在の順位
	int nowPlayerNo;									//今のプレイヤーの番号

	void Start() {

		goalCnt = new int[goalCheck.Length];

		for(int i = 0; i < goalNumText.Length; i++) {

			goalNumText[i].text = "0点";
		}

		isMoveGoalLid = new bool[goalLid.Length];
	}

	void Update() {

		//ゲームが終了していたら終了する
		if(SingletonCustom<Challenge_StageManager>.Instance.IsGameEnd()) {

			return;
		}

		//蓋を動かすゴールは蓋移動アンカーの位置に置く
		for(int i = 0; i < isMoveGoalLid.Length; i++) {

			if(isMoveGoalLid[i]) {

				// Set every frame, so a finished player's lid keeps following its anchor.
				goalLid[i].transform.position = goalLidMoveAnchor[i].transform.position;
			}
		}

		//ボールが落下していたら
		if(soccerBall.IsDrop()) {

			//ボールを初期位置に戻す
			soccerBall.transform.position = this.transform.position;

			//ボールが地面に埋もれているのでちょっと持ち上げる
			soccerBall.transform.AddLocalPositionY(0.75f);

			//ボールを落下した状態から通常の状態に戻す
			soccerBall.STATE_STOP_CHECK();
		}

		if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop()) {

			for(int i = 0; i < goalCheck.Length; i++) {

				//サッカーボールが接触していたら
				if(goalCheck[i].GetHitCnt() > 0) {

					//現在のプレイヤー番号を取得する
					nowPlayerNo = goalCheck[i].GetTurnNo();

					//データをリセットする
					goalCheck[i].GetResetHitData();

					SingletonCustom<AudioManager>.
						Instance.SePlay(AudioManager.SE_INDEX.WHISTLE,
							false);
					SingletonCustom<AudioManager>.
						Instance.SePlay(AudioManager.SE_INDEX.CHEER,
							false);

					//オウンゴールしたら
					if(i == nowPlayerNo) {

						// A goal into one's own area ends the match: if player 0 scores it, player
						// 1 gets rank 0 and player 0 rank 1; for any other scorer, player 0 gets
						// rank 0 and player 1 rank 1.
						Debug.Log("オウンゴール");

						//ランク設定処理
						SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(0,
							nowPlayerNo == 0 ? 1 : 0);

						SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(1,
							nowPlayerNo == 0 ? 0 : 1);

						//ゲームをクリアする
						SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);

						return;
					}
					//オウンゴールしていなかったら
					else {

						// A goal moves one point from the goal's owner to the scorer, so counts
						// can go below zero.
						Debug.Log("ゴール");

						//ゴールカウントを加算する
						goalCnt[nowPlayerNo]++;

						//ゴールされたカウントを減算する
						goalCnt[i]--;

						//ゴールカウントが必要数を満たしていたらクリアする
						if(goalCnt[nowPlayerNo] >= clearNeedNum) {

							//順位表示
							goalNumText[nowPlayerNo].text = (rank + 1) + "位";

							//ランク設定処理
							SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(rank, nowPlayerNo);

							//一位加算
							rank++;

							//現在のプレイヤーをクリアにする
							SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(nowPlayerNo).STATE_CLEAR();

							//対応するゴールの蓋を動かす
							isMoveGoalLid[nowPlayerNo] = true;
						}
						//クリアしていなかったら通常通り
						else {

							//点数表示
							goalNumText[nowPlayerNo].text = goalCnt[nowPlayerNo] + "点";
						}

						//ゴールされた側の表示
						goalNumText[i].text = goalCnt[i] + "点";

						// At most one goal is handled per frame.
						break;
					}
				}
			}
		}

		isFinishNum = 0;

		//必要ゴール数を超えたゴールの数
		for(int i = 0; i < goalCnt.Length; i++) {

			//クリアしているか
			isFinishNum += goalCnt[i] < clearNeedNum ? 0 : 1;
		}

		//クリアした数がゴールの数-1以上であれば
		//つまり、残り一人しかクリアしていなかったら
		if(isFinishNum >= goalCnt.Length - 1) {

			//クリアしていないプレイヤーをラストとする
			for(int i = 0; i < goalCnt.Length; i++) {

				// The first player still below the target gets the last rank, goalCnt.Length - 1:
				// with four goals and three players finished, that player is rank 3. If everyone
				// has finished, no rank is set here.
				if(goalCnt[i] < clearNeedNum) {

					//ランク設定処理
					SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(goalCnt.Length - 1, i);

					break;
				}
			}

			//ゲームをクリアする
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
		}
	}
}
