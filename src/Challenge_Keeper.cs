/*
 * The first time a player-tagged collider enters this trigger, starts a coroutine that waits a
 * random 0 to 0.1 seconds. It then gives mKeeper a sideways impulse toward the ball and a z
 * torque. mGuadFlg is never cleared here, so the keeper reacts only once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// キーパープログラム
/// 
/// 2013/06/12 created
/// </summary>
public class Challenge_Keeper : MonoBehaviour 
{

		[HeaderAttribute("キーパー")]
		[SerializeField]
		private Rigidbody mKeeper;

		//消しゴムがふれたと言う判定
		private bool mGuadFlg;


		void Start () 
		{
				//フラグを初期化
				mGuadFlg = false;
		}
		
		void Update () 
		{
		}
		
		/// <summary>
		/// The impulse scales with both distance and x offset. Example: distance 2 with the ball 1
		/// unit to the right gives 2 * 1 * 0.5 = 1 along +x, plus a torque of -0.05 about z.
		/// </summary>
		void OnTriggerEnter(Collider _col)
		{
				//消しゴムに触れた場合は処理に移る
				if(_col.tag == Challenge_Data.TAG_PLAYER && !mGuadFlg)
				{
						//消しゴムが当たったと言う判定
						mGuadFlg = true;

						//動かす
						StartCoroutine(_BallGuad(_col.gameObject, Random.Range(0.0f, 0.1f)));
				}
		}
		
		//キーパーの動作
		private IEnumerator _BallGuad(GameObject _ball, float _waitTime)
		{		
				//反応速度
				yield return new WaitForSeconds(_waitTime);

				//跳ね返し
				mKeeper.AddForce(Vector3.Distance(mKeeper.transform.position, _ball.transform.position) * 
				                 (_ball.transform.position.x - mKeeper.transform.position.x) * 0.5f,
				                 0.0f, //上下にジャンプしないと言う定義
				                 0.0f, 
				                 ForceMode.Impulse); //まっすぐとばすことが可能

				//ケットを曲げるための回転
				mKeeper.AddTorque(0.0f, 
				                  0.0f, //左右に動かないと言う定義
				                  (mKeeper.transform.position.x - _ball.transform.position.x) * 0.05f,
				                  ForceMode.Impulse);
		}
}
