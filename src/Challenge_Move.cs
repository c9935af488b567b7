/*
 * Moves a stage object in one of three ways each frame: a one-time launch velocity, a cosine swing
 * around its start position, or a constant velocity inside EFFECTIVE_RANGE with optional
 * loop-back. Velocity is held at zero after a contact, before the game starts, and after the game
 * is cleared or failed, each according to its flag.
 */
using UnityEngine;

/// <summary>チャレンジでのオブジェクト移動制御</summary>
public class Challenge_Move : MonoBehaviour {

	[SerializeField] private Vector3	MOVE_SPEED;				//移動スピード
	[SerializeField] private bool		ROOP;					//ループフラグ
	[SerializeField] private Vector3	ROOP_POS;				//元の位置からどのくらい進んだらループするか
	[SerializeField] private bool		GET_TO;					//ゲットトゥーフラグ
	[SerializeField] private Vector3	GET_TO_RANGE;			//ゲットトゥーの距離
	[SerializeField] private bool		SHOT;					//発射フラグ
	private bool						mShotFlg;				//発射フラグ
	private Vector3						mDefPos;				//生成されたときの座標格納
	[SerializeField] private float		START_DERAY;			//動き始めるまでの時間
	private float						mTime;					//計測用
	[SerializeField] private bool		START_WAIT;				//ゲーム開始を待つかフラグ
	[SerializeField] private bool		IS_RIGIDBODY;			//リジットボディー使用制御
	[SerializeField][Header("接触時停止")] private bool CONTACT_STOP;	//接触したとき止まるかどうか
	private bool						isContact;				//接触したか
	[SerializeField] private float		SPEED_ACCEL = -1f;		//毎フレームの速度倍率(0以下で無効)
	[SerializeField][Header("終了時停止")] private bool END_STOP = true;		//ゲーム終了したとき停止するか
	[SerializeField][Header("移動できる範囲")]
	private float						EFFECTIVE_RANGE = 20f;	//動かしていい範囲

	/*===========================================================*/
	private void Start (){

		mDefPos = transform.position;
		rigidbody.centerOfMass = Vector3.zero;
		mTime = 0.0f;
		
	}

	/// <summary>動きの変更</summary>
	private void Update (){

		if (isContact && CONTACT_STOP) {
			rigidbody.velocity = CalcManager.mVector3Zero;
			return;
		}
		// While held here, mTime does not advance, so START_DERAY counts from the game start
		// rather than from scene load.
		if (START_WAIT && !SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg()
		    || END_STOP && SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed()
		    || END_STOP && SingletonCustom<Challenge_StageManager>.Instance.IsGameClear()
		    || END_STOP && SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile()) {
			rigidbody.velocity = CalcManager.mVector3Zero;
			return;
		}

		mTime += Time.deltaTime;

		if (mTime < START_DERAY) {
			return;
		}

		if( SHOT ) {

			if( mShotFlg == false ){
				rigidbody.velocity	= MOVE_SPEED;
				mShotFlg			= true;
			}

		} else if( GET_TO ) {

			// Each axis offset is cos(speed × t) × range and starts at the full range, since cos 0
			// = 1. With MOVE_SPEED.x = π and GET_TO_RANGE.x = 2, x swings from +2 to −2 in 1 s and
			// is back at +2 after 2 s. When IS_RIGIDBODY is set, the same vector is applied as a
			// velocity instead of an offset.
			CalcManager.mCalcVector3.x = Mathf.Cos(MOVE_SPEED.x * TIME()) * GET_TO_RANGE.x;
			CalcManager.mCalcVector3.y = Mathf.Cos(MOVE_SPEED.y * TIME()) * GET_TO_RANGE.y;
			CalcManager.mCalcVector3.z = Mathf.Cos(MOVE_SPEED.z * TIME()) * GET_TO_RANGE.z;

			if( IS_RIGIDBODY ) {
				rigidbody.velocity = CalcManager.mCalcVector3;
			} else {
				transform.position = mDefPos + CalcManager.mCalcVector3;
			}

		} else {

			if (CalcManager.Length(transform.position, mDefPos) < EFFECTIVE_RANGE) {
				rigidbody.velocity = MOVE_SPEED;
				if (ROOP == true) {
					// Compares distances, not directions: with ROOP_POS (0,0,5) the object snaps
					// back to its start once it is 5 units away in any direction.
					if (Vector3.Distance(mDefPos, transform.position) >= Vector3.Distance(mDefPos, mDefPos + ROOP_POS)) {
						transform.position = mDefPos;
					}
				}
			}else{
				rigidbody.velocity = CalcManager.mVector3Zero;
			}
			
		}

		if (SPEED_ACCEL > 0f) {
			// Applied once per frame, so growth depends on frame rate: 1.01 at 60 fps multiplies
			// the speed by about 1.8 each second. In SHOT mode the velocity is set only once, so
			// the scaling does not affect it afterwards.
			MOVE_SPEED *= SPEED_ACCEL;
		}

	}


	/// <summary>経過時間</summary>
	private float TIME () {
		
		return mTime - START_DERAY;
		
	}

	private void OnCollisionEnter () {
		// Any collision sets this flag and nothing clears it, so with CONTACT_STOP the object
		// stays stopped for the rest of its life.
		isContact = true;
	}

}
