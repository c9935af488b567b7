/*
 * Runs enemy turns as a singleton. A turn starts when the stage has enemies, all players and
 * enemies have stopped, and the stage's enemy-stop flag is clear. It shoots the current
 * Challenge_Enemy toward a random player eraser with a random aim error, then waits for that enemy
 * to stop or drop. At that point it raises the stage's enemy-stop flag and moves on to the next
 * enemy that is neither dropped nor in standby. mShotFlg records whether the current turn's shot
 * has been handled, and an external freeze flag replaces turns with an immediate enemy stop. A
 * player drop while the enemy-stop flag is clear marks a once-failure on the stage.
 */
using UnityEngine;

public class PartyMode_EnemyManager : SingletonCustom<PartyMode_EnemyManager> {

	[SerializeField]
	private Challenge_Enemy[] mEnemy;

	/// <summary>
	/// Index of the enemy whose turn it is, advanced cyclically through mEnemy.
	/// </summary>
	private int mEnemyMoveNo;

	/// <summary>
	/// Maximum aim deviation in radians, set in Awake from ENEMY_ERROR in degrees: the default 5
	/// gives about 0.0873.
	/// </summary>
	private float ENEMY_DIR_TILT;
	[SerializeField]
	private float ENEMY_ERROR = 5f;

	/// <summary>
	/// True once the current enemy's shot has been fired or skipped this turn; reset when that
	/// enemy stops or drops.
	/// </summary>
	private bool mShotFlg;

	private bool mFreezeFlg;

	[SerializeField]
	[Header("条件付き移動開始")]
	private bool MOVE_CONDITIONS;

	/// <summary>
	/// With MOVE_CONDITIONS set, turns pass with no velocity applied until a player-tagged collider
	/// enters this object's trigger.
	/// </summary>
	private bool isMoveConditions = true;

	[SerializeField]
	[Header("回転威力調整")]
	private bool ROT_ADJUST;

	void Awake(){
		this.ENEMY_DIR_TILT = Mathf.Deg2Rad * this.ENEMY_ERROR;

		for(int i = 0; i < this.mEnemy.Length; i++){
			// Calls STATE_STOP_CHECK on every enemy before any turn runs, the same call made after
			// each shot.
			this.mEnemy[i].STATE_STOP_CHECK();
		}

		this.mEnemyMoveNo = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// No turn logic runs before game start or once the stage has failed, cleared or
		// once-failed.
		if(SingletonCustom<Challenge_PlayerManager>.Instance.GetGameStartFlg() == false
		   || SingletonCustom<Challenge_StageManager>.Instance.IsGameFailed() == true
		   || SingletonCustom<Challenge_StageManager>.Instance.IsGameClear() == true
		   || SingletonCustom<Challenge_StageManager>.Instance.IsGameOnceFaile() == true
		   ){
			return;
		}

		if(this.mFreezeFlg){
			SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg(true);

			this.mShotFlg = false;
		}else if(
		   SingletonCustom<Challenge_StageManager>.Instance.IsEnemy()
		   && SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerMoveStop(-1, true)
		   && this.IsAllEnemyMoveStop()
		   && SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop() == false
		){
			if(this.mShotFlg == false){

				if(this.MOVE_CONDITIONS == false || this.isMoveConditions == false){

					// If the current enemy is dropped or in standby, search for a usable one; if
					// none is found, mShotFlg stays true and no shot is fired.
					if(this.mEnemy[this.mEnemyMoveNo].IsDrop() || this.mEnemy[this.mEnemyMoveNo].IsStandby()){
						this.mShotFlg = true;

						// i runs 1..Length, so the other enemies are visited first and the current
						// one last: with 3 enemies and current 1, the order is 2, 0, 1.
						for(int i = 1; i <= this.mEnemy.Length; i++){
							if(this.mEnemy[(this.mEnemyMoveNo + i) % this.mEnemy.Length].IsDrop() == false
							   && this.mEnemy[(this.mEnemyMoveNo + i) % this.mEnemy.Length].IsStandby() == false)
							{
								this.mEnemyMoveNo = (this.mEnemyMoveNo + i) % this.mEnemy.Length;

								this.mShotFlg = false;

								break;
							}
						}
					}

					if(this.mShotFlg == false){
						// Launch speed is shoot power divided by 17, applied to the unit vector
						// toward a random player eraser.
						CalcManager.mCalcFloat = this.mEnemy[this.mEnemyMoveNo].GetShootPower() / 17f;

						Vector3 normalized = Vector3.Normalize(SingletonCustom<Challenge_PlayerManager>.Instance.GetRandomEraser().transform.position - this.mEnemy[this.mEnemyMoveNo].transform.position) * CalcManager.mCalcFloat;

						Vector3 velo = normalized;

						// Rotates the direction in the xz plane by a random angle within
						// ±ENEMY_DIR_TILT, then drops y. When enemy and target differ in height,
						// the horizontal speed is therefore below the full magnitude.
						CalcManager.mCalcFloat = Random.Range (-this.ENEMY_DIR_TILT, this.ENEMY_DIR_TILT);
						velo.x = normalized.x * Mathf.Cos (CalcManager.mCalcFloat) - normalized.z * Mathf.Sin (CalcManager.mCalcFloat);
						velo.z = normalized.x * Mathf.Sin (CalcManager.mCalcFloat) + normalized.z * Mathf.Cos (CalcManager.mCalcFloat);
						velo.y = 0.0f;

						this.mEnemy [this.mEnemyMoveNo].rigidbody.velocity = velo;

						// Spin about y is proportional to speed: a speed of 2 gives angular
						// velocity (0, -8, 0), first multiplied by GetRotPower when ROT_ADJUST is
						// set.
						CalcManager.mCalcVector3.y = CalcManager.Length (CalcManager.mVector3Zero, velo);

						CalcManager.mCalcVector3.x = 0.0f;
						CalcManager.mCalcVector3.z = 0.0f;

						if(this.ROT_ADJUST){
							CalcManager.mCalcVector3.y *= this.mEnemy[this.mEnemyMoveNo].GetRotPower();
						}

						this.mEnemy [this.mEnemyMoveNo].rigidbody.angularVelocity = CalcManager.mCalcVector3 * -4.0f;
					}
				}

				// Reached even when no velocity was applied, so the turn still waits on that
				// enemy's stop.
				this.mEnemy[this.mEnemyMoveNo].STATE_STOP_CHECK();

				this.mShotFlg = true;
			}

			// The turn ends here; the enemy-stop flag keeps the branch above closed until
			// IsEnemyStop returns false again.
			if(this.mEnemy[this.mEnemyMoveNo].IsStop() || this.mEnemy[this.mEnemyMoveNo].IsDrop()){
				SingletonCustom<Challenge_StageManager>.Instance.SetEnemyStopFlg(true);
				this.mShotFlg = false;

				// Same cyclic search as above; if no usable enemy exists, the index stays
				// unchanged.
				for(int i = 1; i <= this.mEnemy.Length; i++){
					if(this.mEnemy[(this.mEnemyMoveNo + i) % this.mEnemy.Length].IsDrop() == false
					   && this.mEnemy[(this.mEnemyMoveNo + i) % this.mEnemy.Length].IsStandby() == false)
					{
						this.mEnemyMoveNo = (this.mEnemyMoveNo + i) % this.mEnemy.Length;
						break;
					}
				}
			}
		}

		if(SingletonCustom<Challenge_StageManager>.Instance.IsEnemyStop() == false
		   && SingletonCustom<Challenge_PlayerManager>.Instance.IsPlayerDrop(-1, false)){
			SingletonCustom<Challenge_StageManager>.Instance.SetGameOnceFailed(true);
		}
	}

	/// <summary>
	/// True when every enemy has dropped; also true for an empty array.
	/// </summary>
	public bool IsAllEnemyDestroy(){
		for(int i = 0; i < this.mEnemy.Length; i++){
			if(this.mEnemy[i].IsDrop() == false){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// An enemy counts as settled when it is stopped, dropped or in standby.
	/// </summary>
	public bool IsAllEnemyMoveStop(){
		for(int i = 0; i < this.mEnemy.Length; i++){
			if(this.mEnemy[i].IsStop() == false
			   && this.mEnemy[i].IsDrop() == false
			   && this.mEnemy[i].IsStandby() == false)
			{
				return false;
			}
		}
		return true;
	}

	public void SetFreezeFlg(bool _flg){
		this.mFreezeFlg = _flg;
	}

	/// <summary>
	/// Only matters when MOVE_CONDITIONS is set; once cleared, the flag is never set back to true
	/// here.
	/// </summary>
	public void OnTriggerEnter(Collider _col){
		if(_col.tag == Challenge_Data.TAG_PLAYER){
			this.isMoveConditions = false;
		}
	}
}
