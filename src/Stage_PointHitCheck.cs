/*
 * Awards points from a set of hit areas and ranks players when stocks run out. Once all pieces
 * have stopped, each area reporting a hit gives one point to the current turn's player and is
 * reset, and the point texts are refreshed. isCheckPoint limits this to once per stop until
 * players stand by again, when leftover hits are cleared. With no stock left, the totals are
 * sorted, either a draw is declared or ranks are passed to the stage manager, and the game is
 * marked cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Stage_PointHitCheck : MonoBehaviour {

	[SerializeField]
	[HeaderAttribute("判定エリア")]
	Challenge_HitCheck[] hitCheckArea;		//判定エリア

	[SerializeField]
	[HeaderAttribute("ポイントテキスト")]
	TextMesh[] pointText;					//ポイントテキスト

	[SerializeField]
	[HeaderAttribute("単位文字")]
	string unitText;						//単位文字

	bool isCheckPoint = false;				//ポイント確認フラグ

	public class PointData {

		public int playerNo;				//対象プレイヤー

		public int point;					//ポイント

		public PointData(int _playerNo, int _point) {

			//対象プレイヤー
			this.playerNo = _playerNo;

			//ポイント
			this.point = _point;
		}

		public void AddPoint(int _value) {

			point += _value;
		}
	}

	//ポイントデータリスト
	List<PointData> pointData = new List<PointData>();

	// Use this for initialization
	void Start () {

		for(int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {

			this.pointData.Add(new PointData(i, 0));
		}

	}
	
	// Update is called once per frame
	void Update () {

		if(SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()
			|| SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed()
			|| SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile()) {

			return;
		}

		for(int i = 0; i < hitCheckArea.Length; i++) {

			if(hitCheckArea[i].GetHitCnt() > 0) {

				Debug.Log("現在の" + hitCheckArea[i].name + "のポイント");
			}
		}

		if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop() && isCheckPoint == false) {

			for(int i = 0; i < hitCheckArea.Length; i++) {

				if(hitCheckArea[i].GetHitCnt() > 0) {

					Debug.Log(hitCheckArea[i].name + "のポイント追加");

					//ポイント追加
					pointData[SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()].AddPoint(1);

					//データをリセットする
					hitCheckArea[i].GetResetHitData();
				}
			}

			//ポイントテキスト
			for(int i = 0; i < pointText.Length; i++) {

				// Text i shows player i's total, which holds while pointData is still in player
				// order, before the final sort.
				pointText[i].text = pointData[i].point + unitText;
			}

			if(SingletonCustom<Challenge_PlayerManager>.Instance.IsNoneStock()) {

				// Sorted descending by points, so index 0 leads; List.Sort is not stable, so tied
				// players may come out in either order.
				pointData.Sort(CompareByID);

				if(CheckDraw()) {

					SingletonCustom<Challenge_StageManager>.Instance.SetIsDraw(true);
				}
				else {

					for(int i = 0; i < pointData.Count; i++) {

						// Tied players: with sorted points 5, 3, 3, the third entry gets the rank
						// the stage manager stored at index 1 via the three-argument
						// SetPlayerRank; the others use the one-argument form.
						if(i != 0 && pointData[i].point == pointData[i - 1].point) {

							//ランク設定処理
							SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(i,
								SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[i - 1].rank,
								pointData[i].playerNo);
						}
						else {

							SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(pointData[i].playerNo);
						}
					}
				}

				SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
			}

			isCheckPoint = true;
		}
		else if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby()) {

			isCheckPoint = false;

			for(int i = 0; i < hitCheckArea.Length; i++) {

				if(hitCheckArea[i].GetHitCnt() > 0) {

					//データをリセットする
					hitCheckArea[i].GetResetHitData();
				}
			}
		}
	}

	//全プレイヤーのポイントが同じかどうか
	bool CheckDraw() {

		// With zero or one player the loop does not run and a draw is reported.
		for(int i = 0; i < pointData.Count - 1; i++) {

			if(pointData[i].point != pointData[i + 1].point) {

				return false;
			}
		}

		return true;
	}

	//ポイントによる並び替え用
	private static int CompareByID(PointData a, PointData b)
	{
		//pointをキーにして降順（大きい順）に並べ替え
		return b.point - a.point;
	}
}
