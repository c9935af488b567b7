/*
 * Counts contacts with this area during a challenge game and, on the first accepted contact,
 * applies the configured reactions. The Unity contact callbacks filter candidates: player pieces
 * by tag, player number and turn, and other objects by tag. They then pass the candidates to
 * AddHitCount, with IS_MOMENT choosing whether the Enter or the Stay callbacks do this.
 * AddHitCount rejects duplicates and out-of-range positions, then latches isHit so later contacts
 * are ignored until Update or GetResetHitData clears it. Stage scripts poll GetHitCnt and
 * GetTurnNo and reset the area through GetResetHitData.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge_HitCheck : MonoBehaviour {

	/// <summary>
	/// Each axis flag makes AddHitCount compare that axis of the offset with effectiveRange; the
	/// flags matter only when effectiveRange is above zero.
	/// </summary>
	[SerializeField]
	[HeaderAttribute("有効範囲(X軸判定)")]
	bool effectiveRangeX = true;

	[SerializeField]
	[HeaderAttribute("有効範囲(Y軸判定)")]
	bool effectiveRangeY = true;

	[SerializeField]
	[HeaderAttribute("有効範囲(Z軸判定)")]
	bool effectiveRangeZ = true;

	/// <summary>
	/// When true, only OnTriggerEnter and OnCollisionEnter count contacts; when false, only the two
	/// Stay callbacks do, and they also wait for the piece or object to have settled.
	/// </summary>
	[SerializeField]
	[HeaderAttribute("当たればOK")]
	bool IS_MOMENT = false;					//接触判定が当たればOKかどうか

	[SerializeField]
	[HeaderAttribute("現在のターンのプレイヤーのみ判定")]
	bool IS_CHECK_NOW_TURN = false;			//現在のターンのプレイヤーのみ判定するかどうか

	[SerializeField]
	[HeaderAttribute("オブジェクトを確認")]
	bool IS_OBJ_CHECK = false;				//オブジェクトを確認するかどうか

	[SerializeField]
	[HeaderAttribute("ターゲットを確認")]
	bool IS_TARGET_CHECK = false;			//ターゲットを確認するかどうか

	[SerializeField]
	[HeaderAttribute("プレイヤーを確認")]
	bool IS_PLAYER_CHECK = true;			//プレイヤーを確認するかどうか

	/// <summary>
	/// With this on, Update reopens the area only while the player manager reports standby, so a
	/// hit latched during a shot stays latched until the players stand by again.
	/// </summary>
	[SerializeField]
	[HeaderAttribute("１ストック１度のみ判定")]
	bool IS_ONCE_ONLY_AT_STOCK = false;		//１ストック１度のみ判定

	/// <summary>
	/// Lets Update roll back a latched hit at standby: it restores the colour, empties the
	/// duplicate list, restarts other cleared players and zeroes hitCnt.
	/// </summary>
	[SerializeField]
	[HeaderAttribute("１ストック毎にリセット")]
	bool IS_RESET_ONE_STOCK = false;		//１ストック毎にリセットするかどうか

	[SerializeField]
	[HeaderAttribute("１個のみ判定")]
	bool IS_ONLY_ONE_CHECK = false;			//１個のみ判定

	/// <summary>
	/// Stops Update's per-frame reopening, so after the first hit the area stays latched until
	/// GetResetHitData or the per-stock reset in Update clears isHit.
	/// </summary>
	[SerializeField]
	[HeaderAttribute("１度のみ判定")]
	bool IS_ONLY_ONCE_CHECK = false;		//１度のみ判定

	/// <summary>
	/// -1 accepts any player's piece; any other value accepts only that player number, and
	/// AddHitCount also looks that player up to clear when IS_PLAYER_CHECK is off.
	/// </summary>
	[SerializeField]
	[HeaderAttribute("判定プレイヤー番号")]
	int CHECK_PLAYER_NO = -1;				//判定プレイヤー番号

	/// <summary>
	/// Makes AddHitCount reject any object already in mCheckObjList, which only GetResetHitData and
	/// the per-stock reset empty.
	/// </summary>
	[SerializeField]
	[HeaderAttribute("重複なし")]
	bool IS_NO_DUPLICATION = false;			//重複なし

	/// <summary>
	/// A counted hit then calls SetGameOnceFailed(true) on the stage manager; in the Stay callbacks
	/// it also keeps pieces that are only on standby from counting.
	/// </summary>
	[SerializeField]
	[HeaderAttribute("接触NG")]
	bool IS_CONTACT_NG = false;				//接触NGかどうか

	[SerializeField]
	[HeaderAttribute("落下に変更")]
	bool IS_CHANGE_DROP = false;			//落下に変更

	[SerializeField]
	[HeaderAttribute("接触時非表示にする")]
	bool IS_HIT_INVISIBLE = false;			//接触時非表示にするかどうか

	[SerializeField]
	[HeaderAttribute("接触時プレイヤーをクリアにする")]
	bool IS_PLAYER_CLEAR = false;			//接触時プレイヤーをクリアにするかどうか

	[SerializeField]
	[HeaderAttribute("接触時固定する")]
	bool IS_ADD_KINEMATIC = false;			//接触時固定するかどうか

	[SerializeField]
	[HeaderAttribute("接触時エフェクト再生")]
	bool IS_PLAY_EFFECT = false;			//接触時エフェクトが再生されるかどうか

	[SerializeField]
	[HeaderAttribute("接触時エフェクト")]
	ParticleSystem playEffect;				//接触時エフェクト

	[SerializeField]
	[HeaderAttribute("接触時色を変更する")]
	bool IS_HIT_CHANGE_COLOR;				//接触に応じて色を変更するかどうか

	[SerializeField]
	[HeaderAttribute("接触時変更色")]
	Color CHANGE_COLOR = Color.white;		//接触に応じて変更する色

	Color defColor;							//判定エリアのデフォルト色

	[HeaderAttribute("色変更オブジェクト")]
	[SerializeField]
	SpriteRenderer changeColorObj;			//色変更オブジェクト

	/// <summary>
	/// Object counted last; with IS_ONLY_ONE_CHECK the contact callbacks skip it until it is
	/// cleared.
	/// </summary>
	GameObject checkObj;					//確認するオブジェクト

	int hitCnt;								//接触回数

	bool isHit;								//接触したかどうか

	int turnNo;								//試行ターン

	/// <summary>
	/// Zero or less disables the distance check; above zero it is the largest allowed offset on
	/// each enabled axis.
	/// </summary>
	[SerializeField]
	[HeaderAttribute("有効範囲(半径)")]
	float effectiveRange = 0.0f;			//有効範囲(半径)

	List<GameObject> mCheckObjList = new List<GameObject>();

	void Start() {

		mCheckObjList.Clear();
	}

	// 接触フラグのリセット処理
	void Update () {

		// Outside a running game nothing is reopened, so hit state stays as it was; during play
		// the once-only flags decide whether isHit is cleared every frame or only at standby.
		if(!Scene_Challenge.IsDuringGame()) {

			return;
		}

		//１回のみかどうか
		if(!IS_ONLY_ONCE_CHECK) {

			//１ストック１回のみか
			if(IS_ONCE_ONLY_AT_STOCK) {

				//立ち待機中だったら
				if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby()) {

					//確認フラグをfalse(確認するようにする)
					isHit = false;

					//一対一の確認出なければ
					if(!IS_ONLY_ONE_CHECK) {

						//確認フラグを取得するオブジェクトを削除する
						checkObj = null;
					}
				}
			}
			else {

				//確認フラグをfalse(確認するようにする)
				isHit = false;

				//一対一の確認出なければ
				if(!IS_ONLY_ONE_CHECK) {

					//確認フラグを取得するオブジェクトを削除する
					checkObj = null;
				}
			}
		}

		//１ストック以内でのリセットがオンかどうか
		if(IS_RESET_ONE_STOCK && isHit) {

			//プレイヤーが立った瞬間
			//接触フラグがオンかどうか
			if(SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerStandby()) {

				//色を変更する設定だったら
				if(IS_HIT_CHANGE_COLOR && isHit) {

					//デフォルトの色に変更する
					changeColorObj.color = defColor;
				}

				//リストをクリアする
				mCheckObjList.Clear();

				//現在のターンのプレイヤー以外のクリアされたプレイヤーを
				//スタートする
				for(int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); i++) {

					//クリアされているか
					if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).IsClear()) {

						//現在のターンのプレイヤーでないか
						if(i != SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo()) {

							// Each cleared player other than the one whose turn it is gets
							// STATE_STOP_CHECK; the current turn's player is left as it is.
							SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(i).STATE_STOP_CHECK();
						}
					}
				}

				//確認フラグをfalse(確認するようにする)
				isHit = false;

				//確認フラグを取得するオブジェクトを削除する
				checkObj = null;

				//接触数を削除する
				hitCnt = 0;
			}
		}
	}

	// ターゲットが触れた場合に実行されるイベント関数
	void OnTriggerEnter(Collider _col){

		if(!IS_MOMENT) {

			return;
		}

		//一対一の確認で、確認フラグを取得するオブジェクトの検知をしていた場合
		if(IS_ONLY_ONE_CHECK && checkObj == _col.gameObject) {

			return;
		}

		//プレイヤーかどうか
		if(IS_PLAYER_CHECK
				&& SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject) != null
				&& Challenge_Data.CheckTagPlayer(_col.gameObject)) {

			//プレイヤー番号指定がなかったら(本人以外の確認も含める)
			if(CHECK_PLAYER_NO == -1
				//本人が接触していたら
				|| CHECK_PLAYER_NO == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo()) {

				//現在のターンのプレイヤーのみかどうか
				if(!IS_CHECK_NOW_TURN
					//現在のターンのプレイヤーが接触していたら
					|| SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo()) {

					//接触時加算処理
					AddHitCount(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).gameObject);

					// The count above used the eraser's own GameObject rather than the collider's;
					// returning keeps this contact from also going through the object and target
					// check below.
					return;
				}
			}
		}

				//オブジェクトであるかどうか
		if(IS_OBJ_CHECK && Challenge_Data.CheckTagObject(_col.gameObject)
				//ターゲットであるかどうか
				|| IS_TARGET_CHECK && Challenge_Data.CheckTagTarget(_col.gameObject)) {

			//接触時加算処理
			AddHitCount(_col.gameObject);
		}
	}

	// ターゲットが触れた場合に実行されるイベント関数
	void OnCollisionEnter(Collision _col){

		// Same filters as OnTriggerEnter for non-trigger colliders, but a counted player piece
		// does not return, so a piece that also carries an object or target tag reaches the second
		// check; if the first call counted, the isHit latch makes the second do nothing.
		if(!IS_MOMENT) {

			return;
		}

		//一対一の確認で、確認フラグを取得するオブジェクトの検知をしていた場合
		if(IS_ONLY_ONE_CHECK && checkObj == _col.gameObject) {

			return;
		}

		//プレイヤーかどうか
		if(IS_PLAYER_CHECK
				&& SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject) != null
				&& Challenge_Data.CheckTagPlayer(_col.gameObject)) {

			//プレイヤー番号指定がなかったら(本人以外の確認も含める)
			if(CHECK_PLAYER_NO == -1
				//本人が接触していたら
				|| CHECK_PLAYER_NO == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo()) {

				//現在のターンのプレイヤーのみかどうか
				if(!IS_CHECK_NOW_TURN
					//現在のターンのプレイヤーが接触していたら
					|| SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo()) {

					//接触時加算処理
					AddHitCount(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).gameObject);
				}
			}
		}

		//オブジェクトであるかどうか
		if(IS_OBJ_CHECK && Challenge_Data.CheckTagObject(_col.gameObject)
			//ターゲットであるかどうか
			|| IS_TARGET_CHECK && Challenge_Data.CheckTagTarget(_col.gameObject)) {

			//接触時加算処理
			AddHitCount(_col.gameObject);
		}
	}

	// ターゲットに触れた場合に実行されるイベント関数
	void OnTriggerStay(Collider _col){

		// Counts only settled contacts. A player piece must be stopped, cleared, or on standby
		// with IS_CONTACT_NG off. An object must be found by the stage manager's GetObj and be
		// stopped. Since this runs on every physics step while in contact, it counts again as soon
		// as the latch reopens.
		if(IS_MOMENT) {

			return;
		}

		//一対一の確認で、確認フラグを取得するオブジェクトの検知をしていた場合
		if(IS_ONLY_ONE_CHECK && checkObj == _col.gameObject) {

			return;
		}

		//プレイヤーかどうか
		if(IS_PLAYER_CHECK
			&& SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject) != null
			&& Challenge_Data.CheckTagPlayer(_col.gameObject)) {

			//プレイヤーが停止したかどうか、クリアしたか、停止NGがオフだったら
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).IsStop()
				|| SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).IsStandby() && !IS_CONTACT_NG
				|| SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).IsClear()) {

				//プレイヤー番号指定がなかったら(本人以外の確認も含める)
				if(CHECK_PLAYER_NO == -1
					//本人が接触していたら
					|| CHECK_PLAYER_NO == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo()) {

					//現在のターンのプレイヤーのみかどうか
					if(!IS_CHECK_NOW_TURN
						//現在のターンのプレイヤーが接触していたら
						|| SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo()) {

						//接触時加算処理
						AddHitCount(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).gameObject);
					}
				}
			}
		}

		//オブジェクトであるかどうか
		if(IS_OBJ_CHECK && Challenge_Data.CheckTagObject(_col.gameObject)
				//ターゲットであるかどうか
				|| IS_TARGET_CHECK && Challenge_Data.CheckTagTarget(_col.gameObject)) {

			//物体を持つオブジェクトを持っているかどうか
			if(SingletonCustom<Challenge_StageManager>.Instance.GetObj(_col.gameObject) != null) {

				//停止したかどうか
				if(SingletonCustom<Challenge_StageManager>.Instance.GetObj(_col.gameObject).IsStop()) {

					//接触時加算処理
					AddHitCount(_col.gameObject);
				}
			}
		}
	}

	// ターゲットに触れた場合に実行されるイベント関数
	void OnCollisionStay(Collision _col){

		if(IS_MOMENT) {

			return;
		}

		//一対一の確認で、確認フラグを取得するオブジェクトの検知をしていた場合
		if(IS_ONLY_ONE_CHECK && checkObj == _col.gameObject) {

			return;
		}

		//プレイヤーかどうか
		if(IS_PLAYER_CHECK
			&& SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject) != null
			&& Challenge_Data.CheckTagPlayer(_col.gameObject)) {

			//プレイヤーが停止したかどうか、クリアしたか、停止NGがオフだったら
			if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).IsStop()
				|| SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).IsStandby() && !IS_CONTACT_NG
				|| SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).IsClear()) {

				//プレイヤー番号指定がなかったら(本人以外の確認も含める)
				if(CHECK_PLAYER_NO == -1
					//本人が接触していたら
					|| CHECK_PLAYER_NO == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo()) {

					//現在のターンのプレイヤーのみかどうか
					if(!IS_CHECK_NOW_TURN
						//現在のターンのプレイヤーが接触していたら
						|| SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo() == SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).GetPlayerNo()) {

						//接触時加算処理
						AddHitCount(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_col.gameObject).gameObject);

						return;
					}
				}
			}
		}

		//オブジェクトであるかどうか
		if(IS_OBJ_CHECK && Challenge_Data.CheckTagObject(_col.gameObject)
			//ターゲットであるかどうか
			|| IS_TARGET_CHECK && Challenge_Data.CheckTagTarget(_col.gameObject)) {

			//物体を持つオブジェクトを持っているかどうか
			if(SingletonCustom<Challenge_StageManager>.Instance.GetObj(_col.gameObject) != null) {

				//停止したかどうか
				if(SingletonCustom<Challenge_StageManager>.Instance.GetObj(_col.gameObject).IsStop()) {

					//接触時加算処理
					AddHitCount(_col.gameObject);
				}
			}
		}
	}

	//接触時加算処理
	void AddHitCount(GameObject _obj) {

		// With IS_NO_DUPLICATION, any object counted since the last list clear is rejected first,
		// whatever the state of isHit.
		if(IS_NO_DUPLICATION) {

			for(int i = 0; i < mCheckObjList.Count; i++) {

				if(mCheckObjList[i] == _obj) {

					return;
				}
			}
		}

		// The range is checked per axis, not as a radius: with effectiveRange 2, an offset of
		// (1.5, 0, 1.9) passes although its true distance is about 2.4, while 2.1 on any enabled
		// axis rejects the object.
		if(effectiveRange > 0.0f) {

			//効果範囲指定
			if(effectiveRangeX
				&& Mathf.Abs(transform.position.x - _obj.transform.position.x) > effectiveRange) {

				return;
			}

			if(effectiveRangeY
				&& Mathf.Abs(transform.position.y - _obj.transform.position.y) > effectiveRange) {

				return;
			}

			if(effectiveRangeZ
				&& Mathf.Abs(transform.position.z - _obj.transform.position.z) > effectiveRange) {

				return;
			}
		}

		// Only the first accepted contact after isHit was cleared acts, so hitCnt grows by at most
		// one between clears. When players are cleared below, hitCnt - 1 is their rank: the first
		// player cleared by this area (hitCnt 1) gets rank 0, the second rank 1.
		if(!isHit) {

			if(IS_CONTACT_NG) {

				SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
			}

			//試行フラグをオンにする
			isHit = true;

			//見つけたオブジェクトを取得
			checkObj = _obj;

			mCheckObjList.Add(_obj);

			//接触数を加算する
			hitCnt++;

			//非表示にするかどうか
			if(IS_HIT_INVISIBLE) {

				// Deactivating this GameObject also stops its contact callbacks and Update until
				// something reactivates it.
				gameObject.SetActive(false);
			}

			//色を変更する設定だったら
			if(IS_HIT_CHANGE_COLOR) {

				// The current colour is saved first so the per-stock reset in Update can put it
				// back.
				defColor = changeColorObj.color;

				changeColorObj.color = CHANGE_COLOR;
			}

			//接触した物体の判定
			//プレイヤーかどうか
			if(IS_PLAYER_CLEAR) {

				//プレイヤーを判定しているか
				if(IS_PLAYER_CHECK) {

					//接触したプレイヤーがクリアしていなかったら
					if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_obj).CheckObjParts(_obj)
						&& !SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_obj).IsClear()) {

						//ランク設定処理
						SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(hitCnt - 1,
							SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_obj).GetPlayerNo());

						//クリア状態にする
						SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_obj).STATE_CLEAR();
					}
				}
				//プレイヤーを判定していなかったら
				else if(SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(CHECK_PLAYER_NO) != null) {

					//ランク設定処理
					SingletonCustom<Challenge_StageManager>.Instance.SetPlayerRank(hitCnt - 1,
						SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(CHECK_PLAYER_NO).GetPlayerNo());

					//クリア状態にする
					SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(CHECK_PLAYER_NO).STATE_CLEAR();
				}
			}

			//落下に変更するかどうか
			if(IS_CHANGE_DROP) {

				//プレイヤーかどうか
				if(IS_PLAYER_CHECK && SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_obj).CheckObjParts(_obj)) {

					// A player piece is recognised by CheckObjParts on its eraser; anything else
					// is dropped through the stage manager's GetObj lookup. The kinematic freeze,
					// effect and turn capture below apply to either.
					Debug.Log("落下した : " + _obj.name);

					//落下状態にする
					SingletonCustom<Challenge_PlayerManager>.Instance.GetMyEraser(_obj).STATE_DROP();
				}
				else {

					//落下状態にする
					SingletonCustom<Challenge_StageManager>.Instance.GetObj(_obj).STATE_DROP();
				}
			}

			//接触時動作を固定に設定にするかどうか
			if(IS_ADD_KINEMATIC) {

				//岩や板・雨皮が落下しないように物理演算をブロックする
				if(_obj.rigidbody != null) {

					//物理演算をブロックする
					_obj.rigidbody.isKinematic = true;
				}
			}

			//エフェクトを再生するかどうか
			if(IS_PLAY_EFFECT) {

				//再生するエフェクトが反映されていたら
				if(playEffect != null) {

					//エフェクトが再生されていなかったら
					if(!playEffect.isPlaying) {

						//エフェクトを再生する
						playEffect.Play();
					}
				}
			}

			//現在の操作しているプレイヤーを記憶しておく
			turnNo = SingletonCustom<Challenge_PlayerManager>.Instance.GetTurnNo();

		}
	}

	//接触回数を減算する処理
	void ReduceHitCount() {

		//確認フラグをオフにする
		isHit = false;

		//見つけたオブジェクトをクリア
		checkObj = null;

		//接触回数を減算する
		hitCnt--;
	}

	//接触回数を取得する
	public int GetHitCnt() {

		// Stage scripts poll this; a value above zero means a hit has been counted since the last
		// reset.
		return hitCnt;
	}

	//確認データをリセットする
	public void GetResetHitData() {

		//確認フラグをオフにする
		isHit = false;

		// Reopens the area fully: latch, duplicate list, last object and count all start over, so
		// the next accepted contact counts as the first.
		mCheckObjList.Clear();

		//見つけたオブジェクトをクリア
		checkObj = null;

		//接触回数をクリア
		hitCnt = 0;
	}

	//操作ターンを取得する
	public int GetTurnNo() {

		// Returns the turn stored at the last counted hit, not the current one; resets leave it
		// unchanged.
		return turnNo;
	}

	//デバッグ用線情報
	void OnDrawGizmos() {

		// The editor sphere has radius effectiveRange, while AddHitCount tests each enabled axis
		// separately, so the accepted region is the box or slab around this sphere.
		if(effectiveRange > 0.0f) {

			Gizmos.DrawWireSphere(transform.position, effectiveRange);
		}
	}
}
