/*
 * Plays a turn-start cut-in showing a player's eraser icon and player number. It waits for a
 * delay, fades in, holds, then fades out and hides itself. Callers start it through ShowTurnCutIn,
 * which sets the sprites and resets the timers, and Update drives the sequence frame by frame from
 * the alpha and hold values alone.
 */
using UnityEngine;

public class TurnCutInProduction : MonoBehaviour {

	//----- Constant -----
	private const float	INTERVAL_TIME	= 1.0f;	//表示時間
	private const float	ALPHA_SPEED		= 5.0f;	//透過速度

	//----- Property -----
	public GameObject		mTurnCutInObj;		//演出オブジェクト
	public tk2dSpriteController[]	mTurnCutInParts;	//演出パーツ
		
	private	 bool	mTurnCutInFlg		= false;//演出表示フラグ
	private	 float	mIntervalTurnCutIn	= 0.0f;	//演出の維持時間
	private	 float	mTurnCutInAlpha		= 0.0f;	//演出の透過

	float delayTime;//演出開始遅延時間

	//----- Function -----

	/// <summary>
	/// 毎フレーム
	/// </summary>
	void Update () {

		//ターン開始演出出力
		if(mTurnCutInFlg == true){
			if(delayTime > 0.0f){
				delayTime-=Time.deltaTime;
			}else{
				//一定時間の表示が終了したら消し始める
				if(mIntervalTurnCutIn >= INTERVAL_TIME){
					// The hold value starts at INTERVAL_TIME, so alpha climbs at 5 per second and
					// reaches 1 in about 0.2s.
					mTurnCutInAlpha += Time.deltaTime * ALPHA_SPEED;
				}

				//最後まで表示され切ったら指定時間の間表示する
				if(mTurnCutInAlpha >= 1.0f){
					// While alpha is at or above 1 the hold drains at 1.5 per second, about 0.67s
					// from 1.0. Once it drops below INTERVAL_TIME, alpha stops rising.
					mIntervalTurnCutIn -= Time.deltaTime * 1.5f;
				}

				//指定時間が経過したら徐々に透過する
				if(mIntervalTurnCutIn <= 0.0f){
					// After the hold is used up, alpha falls back to 0 in about 0.2s.
					mTurnCutInAlpha -= Time.deltaTime * ALPHA_SPEED;
				}

				//透過しきったら演出を終了する
				if(mTurnCutInAlpha <= 0.0f){
					mTurnCutInFlg = false;
					mTurnCutInObj.SetActive(false);
				}

				// Writes the same alpha to every part. Part index 3 is capped at 0.8, so the array
				// needs at least four parts.
				foreach(var obj in mTurnCutInParts){
					//アルファ値を設定する
					obj.ColorA = mTurnCutInAlpha;
					//アイコンだけ少し透過させる
					if(mTurnCutInParts[3].ColorA >= 0.8f){
						mTurnCutInParts[3].ColorA = 0.8f;
					}
				}
			}
		}
	}

	/// <summary>
	/// ターン開始演出の表示
	/// </summary>
	/// <param name="_playerNo">プレイヤー番号</param>
	/// <param name="_delay">演出の遅延時間</param>
	public void ShowTurnCutIn(int _playerNo, float _delay){
        mTurnCutInFlg = true;
        // The two child objects are looked up by the names "EraserIcon" and "PlayerNo", so the
        // cut-in object must contain children with those exact names.
        mTurnCutInObj.transform.FindChild("EraserIcon").GetComponent<tk2dSprite>().SetSprite("icon_eraser_"+_playerNo);
        mTurnCutInObj.transform.FindChild("PlayerNo").GetComponent<tk2dSprite>().SetSprite("text_player_" + _playerNo);
        mTurnCutInObj.SetActive(true);
        delayTime = _delay;
        // Resetting both values lets a new call restart the sequence from a fresh fade-in, even if
        // a cut-in is already running.
        mIntervalTurnCutIn = INTERVAL_TIME;
        mTurnCutInAlpha = 0.0f;
    }
}
