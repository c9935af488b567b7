/*
 * Starts a one-time iTween move along an iTweenPath, after an optional wait for the game start and
 * a delay. It stops the tween once when the stage is cleared or failed.
 */
using UnityEngine;

/// <summary>チャレンジでのiTweenでの移動制御</summary>
public class Challenge_MovePath : MonoBehaviour {

	private bool			isMoveStart;						//スタート開始済か
	[SerializeField]
	private float			START_DERAY;						//開始までのディレイ

	[SerializeField][Header("移動する時間")]
	private float			MOVE_TIME = 2f;				//何秒で移動するか

	private float			delayTime;							//計測時間

	[SerializeField][Header("ループの種類")]
	private iTween.LoopType	loopType;							//ループタイプ
	[SerializeField][Header("Easeの種類")]
	private iTween.EaseType	easeType;							//Easeタイプ
	[SerializeField][Header("移動パス")]
	private iTweenPath		movePath;							//移動パス
	
	private bool			isItweenStop;						//止められているか
	[SerializeField][Header("ゲーム開始を待つ")]
	private bool			START_WAIT = true;					//ゲーム開始を待つかフラグ
	[SerializeField][Header("終了時停止")]
	private bool			END_STOP = true;					//ゲーム終了したとき停止するか


	//****************************************
	private void Awake () {
		// Copied in Awake so the countdown in Update can use it up without changing the serialized
		// value.
		delayTime = START_DERAY;
	}

	//****************************************
	private void Update () {

		if (START_WAIT && !SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg()) {
			return;
		}

		if (END_STOP) {
			if (SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed()
			    || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()
			    || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile()) {
				// isItweenStop makes iTween.Stop run only once; the return below keeps the move
				// from starting again while the end state holds.
				if (isItweenStop == false) {
					isItweenStop = true;

					iTween.Stop(gameObject);
				}
				return;
			}
		}

		// The countdown runs only after the start wait. With a delay of 0.5 and 0.2 s frames it
		// leaves 0.3, 0.1 and then −0.1, and the move starts on the fourth frame.
		if (0 < delayTime) {
			delayTime -= Time.deltaTime;
			return;
		}

		if (isMoveStart == false) {
			iTween.MoveTo(gameObject, iTween.Hash(
				iTween.PARAM_LIST.TIME,			MOVE_TIME,
				iTween.PARAM_LIST.PATH,			iTweenPath.GetPath(movePath.pathName, movePath.transform.position),
				iTween.PARAM_LIST.LOOP_TYPE,	loopType,
				iTween.PARAM_LIST.EASE_TYPE,	easeType
			));

			// Ensures MoveTo is issued only once; any repetition comes from iTween through
			// loopType.
			isMoveStart = true;

		}

	}
}
