/*
 * Loads and chains the stage pieces of the run. Start builds stagePrefab with the start stage
 * first, the goal stage last and the saved stage numbers in between; it also picks the second
 * eraser character. CreateStage must run after Start: it places the first three pieces in slots 2
 * to 4 of mStageObject and spawns both erasers. CreateNextStage is then fed the eraser position;
 * each time the eraser passes the end of slot 2 it drops slot 0, shifts the slots down and appends
 * the next prefab. Each new piece is moved so that its start anchor meets the end anchor of the
 * piece before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoEraserStageManager : SingletonCustom<GoEraserStageManager> {
	private const float STAGE_CREATE_INTERVAL = 0f;//ステージ間隔オフセット Y軸だけをいじる　ゴール含めすべて適応される

	private const string PREF_FIRST_USE_ICHIGOCHAN = "PREF_FIRST_USE_ICHIGOCHAN";

	/// <summary>
	/// Prefabs in play order: index 0 is the start stage, the last index is the goal stage, and
	/// index i in between holds saved stage i - 1.
	/// </summary>
	private GoEraserStageObject[] stagePrefab = null;

	private int mBetWeenStageCnt;

	private EraserKunScript[] eraserObj = new EraserKunScript[2];
	/// <summary>
	/// Window of live stage instances; only slots 0 to 4 are written, with the newest piece always
	/// placed in slot 4.
	/// </summary>
	private GoEraserStageObject[] mStageObject = new GoEraserStageObject[5];
	/// <summary>
	/// Index in stagePrefab of the newest piece created; it starts at 2 because CreateFirstStage
	/// creates pieces 0 to 2.
	/// </summary>
	private int mCreateStageNo = 2;//作成したステージの番号　次のステージを作成するとき使用はゴール

	[SerializeField]
	[Header( "デバッグモード" )]
	private bool isDebug = false;

	[Header( "デバッグステージランダム" )]
	[SerializeField]
	private bool isDebugStageRandom;

	[SerializeField]
	[Header( "デバッグステージプレハブ" )]
	private GoEraserStageObject[] debugStagePrefab;

	private string[] subCharaName = new string[6] {
														"Ichigo-chan",
														"Jougi-kun",
														"Enpitsu-kun",
														"AkaEnpitsu-kun",
														"Fudebako-kun",
														"Inazuman",
													};

	private int subEraserCharaNo;

	/// <summary>
	/// Static, so it keeps its value across scene loads and lets the next run avoid repeating the
	/// character just used.
	/// </summary>
	private static int prevSubCharaNo;

	//次のステージを生成するとき、最終ステージが生成されていなければ、最終ステージの一つ前のステージの位置から適切な距離を保つ

	private void Start()
	{
		isDebug = false;
		isDebugStageRandom = false;
		// The debug flags set in the inspector are reset and turned on only by this saved setting,
		// so both modes depend on the setting alone.
		if ( PlayerPrefs.GetInt( "DEBUG_GOERASER_STAGE_RANDAM", 0 ) == 1 ) {
			isDebug = true;
			isDebugStageRandom = true;
		}

		if ( isDebug == false ) {
			// Two extra slots make room for the start and goal stages around the saved list.
			mStageObject = new GoEraserStageObject[GameSaveData.GetGoEraserStageData().Length + 2];
		}
		else {
			int debugStageCnt = isDebugStageRandom ? 5 : debugStagePrefab.Length;
			int[] debugStagNo = new int[debugStageCnt];
			if ( isDebugStageRandom == false ) {
				for ( int i = 0; i < debugStageCnt; i++ ) {
					// The stage number is the part of the prefab name after the "StageGroup_"
					// prefix.
					debugStagNo[i] = int.Parse( debugStagePrefab[i].name.Substring( "StageGroup_".Length ) );
				}
			}
			else {
				for ( int i = 0; i < debugStageCnt; i++ ) {
					debugStagNo[i] = Random.Range( 0, 100 - 34 );		//マリオデザイン削除ステージを含まないよう、(マリオデザイン数 - 番号最小値) を引く
				}
			}
			mStageObject = new GoEraserStageObject[debugStageCnt + 2];

			// Debug stage numbers are written to the save data so that the shared lookup below and
			// CreateNextStage read them the same way as real ones.
			GameSaveData.SetGoEraserStageData( debugStagNo );
		}
		stagePrefab = new GoEraserStageObject[mStageObject.Length];
		for ( int i = 0; i < mStageObject.Length; i++ ) {
			GameObject stageObj;
			if ( i == 0 ) {
				stageObj = ( GameObject )Resources.Load( "GoEraserStartStage" );
			}
			else if ( i == mStageObject.Length - 1 ) {
				stageObj = ( GameObject )Resources.Load( "GoEraserGoalStage" );
			}
			else {
				// Middle pieces are loaded by number from Resources; the save data is offset by
				// one because index 0 is the start stage.
				stageObj = ( GameObject )Resources.Load( "StageGroup_" + GameSaveData.GetGoEraserStageData()[i - 1] );

			}
			stagePrefab[i] = stageObj.GetComponent<GoEraserStageObject>();
		}

		{
			subEraserCharaNo = 0;
			// On the first ever run the saved flag is still 0, so character 0 is kept and the flag
			// is set.
			if ( PlayerPrefs.GetInt( PREF_FIRST_USE_ICHIGOCHAN, 0 ) == 0 ) {
				// 1ステージ目は一色ちゃん
				PlayerPrefs.SetInt( PREF_FIRST_USE_ICHIGOCHAN, 1 );
			} else {
				// フラグがあるチャレンジャーを抽出
				List<int> unlockedChallengers = new List<int>();
				for ( int i = 0; i < subCharaName.Length; i++ ) {
					if ( GameSaveData.IsUnlockSubCharaEraser( i ) ) {
						unlockedChallengers.Add( i );
					}
				}

				// 前回と異なるキャラを選択
				do {
					// Picks among unlocked characters until the choice differs from the last run;
					// with a single unlocked character the loop accepts a repeat instead of
					// spinning.
					subEraserCharaNo = unlockedChallengers[UnityEngine.Random.Range( 0, unlockedChallengers.Count )];
				} while ( subEraserCharaNo == prevSubCharaNo && unlockedChallengers.Count != 1 );
			}

			prevSubCharaNo = subEraserCharaNo;
		}
	}

	public void CreateStage()
	{
		CreateFirstStage();
		// Player 0 is always the same character, placed left of centre; player 1 uses the
		// character chosen in Start and stands at the mirrored x.
		GameObject egObj1 = ( GameObject )Instantiate( Resources.Load( "Keshigomu-kun" ), Vector3.zero, Quaternion.identity ) as GameObject;
		eraserObj[0] = egObj1.GetComponent<EraserKunScript>();
		eraserObj[0].transform.parent = transform;
		eraserObj[0].transform.localPosition = new Vector3( -0.55f, -1, 0f );
		eraserObj[0].SetPlayerNo( 0 );


		GameObject egObj2 = ( GameObject )Instantiate( Resources.Load( subCharaName[subEraserCharaNo] ), Vector3.zero, Quaternion.identity ) as GameObject;
		eraserObj[1] = egObj2.GetComponent<EraserKunScript>();
		eraserObj[1].transform.parent = transform;
		eraserObj[1].transform.localPosition = new Vector3( +0.55f, -1, 0f );
		eraserObj[1].SetPlayerNo( 1 );

		// Both erasers go to the player manager together, and the travelled distance starts at 0.
		SingletonCustom<GoEraserPlayerManager>.Instance.SetEraser( eraserObj );
		SingletonCustom<GoEraserPlayerManager>.Instance.SetNowDistance( 0 );
	}


	//スタート時のエリアは毎回ランダムで作る
	private void CreateFirstStage()
	{
		//一つ目のステージを生成
		//スタートステージを生成
		GameObject stageObj = ( GameObject )Instantiate( stagePrefab[0].gameObject );
		stageObj.gameObject.transform.parent = this.gameObject.transform;
		// Pieces fill slots 2 to 4, leaving slots 0 and 1 empty until CreateNextStage shifts
		// stages into them.
		mStageObject[2] = stageObj.GetComponent<GoEraserStageObject>();
		mStageObject[2].SetStageNo( 0 );
		stageObj.gameObject.transform.localPosition = new Vector3( 0, -2.2f, 0 );
		mStageObject[2].SetStageType( GoEraserStageObject.STAGE_TYPE.NORMAL );

		//２つ目のステージを生成
		//ステージを生成
		GameObject stageObj1 = ( GameObject )Instantiate( stagePrefab[1].gameObject );
		stageObj1.transform.parent = this.gameObject.transform;
		mStageObject[3] = stageObj1.GetComponent<GoEraserStageObject>();
		mStageObject[3].SetStageNo( 1 );

		// Offset from the piece's pivot to its start anchor; adding it to the previous end anchor
		// puts the two anchors together, e.g. start anchor 5 behind the pivot and previous end at
		// 20 gives pivot 25.
		CalcManager.mCalcFloat = stageObj1.transform.position.z - mStageObject[3].GetStartAnchor().position.z;
		stageObj1.transform.localPosition = new Vector3( 0, -2.2f, mStageObject[2].GetEndAnchor().localPosition.z + CalcManager.mCalcFloat );
		mStageObject[3].SetStageType( GoEraserStageObject.STAGE_TYPE.NORMAL );


		//３つ目のステージを生成
		//ステージを生成
		GameObject stageObj2 = ( GameObject )Instantiate( stagePrefab[2].gameObject );
		stageObj2.transform.parent = this.gameObject.transform;
		mStageObject[4] = stageObj2.GetComponent<GoEraserStageObject>();
		mStageObject[4].SetStageNo( 2 );

		CalcManager.mCalcFloat = stageObj2.transform.position.z - mStageObject[4].GetStartAnchor().position.z;
		stageObj2.transform.position = new Vector3( mStageObject[3].transform.position.x, mStageObject[3].transform.position.y, mStageObject[3].GetEndAnchor().position.z + CalcManager.mCalcFloat );

		mStageObject[4].SetStageType( GoEraserStageObject.STAGE_TYPE.NORMAL );
	}

	public void CreateNextStage( Vector3 _eraserPos )
	{
		//プレイヤーの位置を監視し次のステージを作成するかどうか
		//ステージのつなぎ目をプレイヤーが越えたら次のステージを作成
		if ( mStageObject[2] != null && _eraserPos.z > mStageObject[2].GetEndAnchor().position.z ) {
			// New pieces are made only while the newest index is below the goal's index, the
			// stagePrefab length minus one; e.g. with three saved stages pieces 3 and 4 are added,
			// and creation stops after the goal.
			if ( mCreateStageNo < ( isDebug ? ( isDebugStageRandom ? 5 : debugStagePrefab.Length ) : GameSaveData.GetGoEraserStageData().Length ) + 2 - 1 ) {
				//一つ前のステージを削除
				if ( mStageObject[0] != null ) {
					Destroy( mStageObject[0].gameObject );
				}
				// Each slot takes the next one only when that one is set, so empty leading slots
				// stay empty and slot 4 keeps its old reference until it is replaced below.
				for ( int i = 0; i < mStageObject.Length - 1; i++ ) {
					if ( mStageObject[i + 1] != null ) {
						mStageObject[i] = mStageObject[i + 1];
					}
				}

				mCreateStageNo++;
				//次のステージを生成
				GoEraserStageObject stage1 = stagePrefab[mCreateStageNo];
				GameObject stageObj1 = ( GameObject )Instantiate( stage1.gameObject );
				stageObj1.transform.parent = this.gameObject.transform;
				mStageObject[4] = stageObj1.GetComponent<GoEraserStageObject>();
				CalcManager.mCalcFloat = stageObj1.transform.position.z - mStageObject[4].GetStartAnchor().position.z;
				// The new piece keeps the x and y of the piece before it and is joined in z by the
				// same anchor offset as in CreateFirstStage.
				stageObj1.transform.position = new Vector3( mStageObject[3].transform.position.x, mStageObject[3].transform.position.y, mStageObject[3].GetEndAnchor().position.z + CalcManager.mCalcFloat );
				mStageObject[4].SetStageNo( mCreateStageNo );

				mStageObject[4].SetStageType( GoEraserStageObject.STAGE_TYPE.NORMAL );
			}
		}
	}

	public GoEraserStageObject GetGoalStage()
	{
		// Returns the highest filled slot, which is the newest piece placed, or slot 0 when every
		// slot is empty.
		for ( int i = mStageObject.Length - 1; i >= 0; i-- ) {
			if ( mStageObject[i] != null ) {
				return mStageObject[i];
			}
		}
		return mStageObject[0];//ここにはこないが、エラー防止するため一応記述
	}

	public int GetSubCharacterNo()
	{
		return subEraserCharaNo;
	}
}
