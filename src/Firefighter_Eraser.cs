using UnityEngine;
/// <summary>
/// 消火器処理
/// </summary>
public class Firefighter_Eraser : MonoBehaviour {
    /// <summary>
    /// 火エフェクト
    /// </summary>
    [Header("火エフェクト")]
    [SerializeField]
    private ParticleSystem fireEffect;
	/// <summary>
	/// 当たり判定
	/// </summary>
	/// <param name="_col">Col.</param>
	public void OnCollisionEnter(Collision _col)
	{
		if(_col.gameObject.tag == Challenge_Data.TAG_PLAYER )
		{
			// Once the player touches it, the fire effect stops looping. IsBurning reads this same
			// flag, so the fire counts as out from then on.
			fireEffect.loop = false;
		}
	}
	/// <summary>
	/// 火がついているかどうか
	/// </summary>
	/// <returns><c>true</c>, if burning was ised, <c>false</c> otherwise.</returns>
	public bool IsBurning(){
		return fireEffect.loop;
	}
}
