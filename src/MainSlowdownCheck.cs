/*
 * On contact, TargetPack objects lose most horizontal speed, while MyPack contact halves
 * Time.timeScale until either tag stops touching.
 */
using UnityEngine;

public class MainSlowdownCheck : MonoBehaviour {

	public ParticleSystem[] mStrikeEffect;

	public void OnCollisionEnter( Collision _col ) {
		if( _col.gameObject.tag == "TargetPack" ){
			// The shared CalcManager vector is reused; x keeps a tenth of the speed, so 4 becomes
			// 0.4.
			CalcManager.mCalcVector3.x = _col.gameObject.rigidbody.velocity.x*0.1f;
			CalcManager.mCalcVector3.y = -1.5f;
			CalcManager.mCalcVector3.z = 0.5f;
			_col.gameObject.rigidbody.velocity = CalcManager.mCalcVector3;

			Debug.Log ("Define.TAG_TARGET_PACK");
		} else if( _col.gameObject.tag == "MyPack" ){
			Time.timeScale = 0.5f;
			Debug.Log ("スロウううううううう");
		}
	}

	public void OnCollisionExit( Collision _col ) {
		if( _col.gameObject.tag == "TargetPack" || _col.gameObject.tag == "MyPack" ){
			Time.timeScale = 1;
		}
	}
}
