/*
 * Ranks players by how near their rolling object ends up, using a capsule cast, once all players
 * and objects have stopped and no stock is left. It deactivates the listed objects and every
 * rolling object, then activates one object at a time, casts along its lane and deactivates it
 * again, so the other rolling objects are out of the way of each cast. Object index i is recorded
 * as player number i. Distances are sorted nearest first and handed to the stage manager in that
 * order. Everything is then reactivated and the game is marked cleared, which makes later frames
 * return early.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage_RollingObject : MonoBehaviour {

	[SerializeField]
	[HeaderAttribute("転がすオブジェクト")]
	Challenge_Object[] rollingObj;						//転がすオブジェクト

	[SerializeField]
	[HeaderAttribute("判定時に非表示にするオブジェクト")]
	GameObject[] invisibleObjWhenCheck;					//判定時に非表示にするオブジェクト

	//結果確認用
	RaycastHit checkData;

	public class ObjData {

		//プレイヤー番号
		public int playerNo;

		//ボールからオブジェクトまでの距離
		public float distance;

		public ObjData(int _playerNo, float _distance) {

			//プレイヤー番号
			this.playerNo = _playerNo;

			//ボールからオブジェクトまでの距離
			this.distance = _distance;
		}
	}

	/// <summary>
	/// Entries stay after ranking so OnDrawGizmos can draw one sphere per entry.
	/// </summary>
	List<ObjData> objData = new List<ObjData>();

	void Update () {

		if(SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()
			|| SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed()
			|| SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile()) {

			return;
		}

		//全てのプレイヤーが停止しているかどうか
		//全てのオブジェクトが停止しているかどうか
		//ストックが残っていないかどうか
		if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop()
			&& SingletonCustom<Challenge_StageManager>.Instance.IsAllStop()
			&& SingletonCustom<Challenge_PlayerManager>.Instance.IsNoneStock()) {

			//非表示オブジェクトの数だけ繰り返す
			for(int i = 0; i < invisibleObjWhenCheck.Length; i++) {

				//全ての非表示オブジェクトを非表示にする
				invisibleObjWhenCheck[i].gameObject.SetActive(false);
			}

			//プレイヤーの数だけ繰り返す
			for(int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {

				//プレイヤーを表示する(レイが反応しない可能性があるため)
				SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(true);
			}

			//転がすオブジェクトの数だけ繰り返す
			for(int i = 0; i < rollingObj.Length; i++) {

				//recastが反応しない可能性があるため
				//状態に関わらずオブジェクトを非表示にする
				rollingObj[i].gameObject.SetActive(false);
			}

			//オブジェクトの数だけ繰り返す
			for(int i = 0; i < rollingObj.Length; i++) {

				//一つ一つオブジェクトを表示する
				rollingObj[i].gameObject.SetActive(true);

				//x軸を読み取る位置を設定する
				CalcManager.mCalcVector3 = this.transform.position;
				// The cast starts from this transform with x replaced by the object's x, so each
				// object is measured along its own lane; the capsule spans one unit either side on
				// x, its radius is just under this transform's local y, and it travels along -z
				// for up to 20 units.
				CalcManager.mCalcVector3.x = rollingObj[i].transform.position.x;

				//現在読み取る位置を確認する
				if(Physics.CapsuleCast(CalcManager.mCalcVector3 + Vector3.left,
									CalcManager.mCalcVector3 + Vector3.right,
									this.transform.localPosition.y * 0.99f, Vector3.back,
									out checkData, 20.0f)) {

					// An object the cast misses adds no entry and so gets no rank.
					Debug.Log("No." + i + " : " + checkData.collider.name + "までの距離 : " + checkData.distance);

					//プレイヤー番号の要素を追加
					objData.Add(new ObjData(i, checkData.distance));
				}

				//オブジェクトを非表示にする
				rollingObj[i].gameObject.SetActive(false);
			}

			//近い順に並び替える
			objData.Sort(CompareByID);

			//ランクを設定する
			for(int i = 0; i < objData.Count; i++) {

				SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(objData[i].playerNo);
			}

			//非表示オブジェクトの数だけ繰り返す
			for(int i = 0; i < invisibleObjWhenCheck.Length; i++) {

				//全ての非表示オブジェクトを表示する
				invisibleObjWhenCheck[i].gameObject.SetActive(true);
			}

			//プレイヤーの数だけ繰り返す
			for(int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {

				//プレイヤーを表示する
				SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).gameObject.SetActive(true);
			}

			//転がすオブジェクトの数だけ繰り返す
			for(int i = 0; i < rollingObj.Length; i++) {

				//転がるオブジェクトを表示する
				rollingObj[i].gameObject.SetActive(true);
			}

			//ゲームをクリアする
			SingletonCustom<Challenge_StageManager>.Instance.SetGameClear(true);
		}
	}

	//ボールからの距離による並び替え用
	private int CompareByID(ObjData a, ObjData b)
	{
		//distanceをキーにして昇順（小さい順）に並べ替え

		//aの方が大きければ、aを後ろにする
		if(a.distance > b.distance) {

			// a sorts later when farther, giving ascending order: entries at 3.2 and 1.5 sort as
			// 1.5, 3.2, so the 1.5 entry's player is ranked first.
			return 1;
		}

		//aの方が小さければ、aを前にする
		if(a.distance < b.distance) {

			return -1;
		}

		return 0;
	}

	//デバッグ用線情報
	void OnDrawGizmos() {

		for(int i = 0; i < objData.Count; i++) {

			//プレイヤー毎に色を変更させる
			switch(objData[i].playerNo) {

				// Player numbers beyond 3 keep whatever gizmo colour was set last.
				case 0:
					Gizmos.color = Color.green;
					break;

				case 1:
					Gizmos.color = Color.red;
					break;

				case 2:
					Gizmos.color = Color.blue;
					break;

				case 3:
					Gizmos.color = Color.yellow;
					break;
			}

			//距離を半径とした球を描画する
			Gizmos.DrawWireSphere(transform.position, objData[i].distance);
		}
	}
}
