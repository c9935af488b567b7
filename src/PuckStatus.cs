
/// <summary>消しゴム(パック)のステータス</summary>
public class PuckStatus {
	public float	mSpeed;			// 弾く速度の上限(引っ張り距離の上限)
	public float	mMass;			// 重さ(Rigidbody.mass)
	public float	mRot;			// 回転力の上限
	public int		mGeneration;	// 年代
	public int		mId;			// 消しゴムID
	public float	mEnemySpeed;	// 敵(AI)が弾く速度
	public bool		mFallClear;		// 落下クリア

	/// <summary>
	/// Arguments follow field order, so the row (150, 0.1, 50, 1, 0, 150, true) means speed 150,
	/// mass 0.1, rotation 50, generation 1, id 0, enemy speed 150 and fall clear.
	/// </summary>
	public PuckStatus(float _speed, float _mass, float _rot, int _generation, int _id, float _enemySpeed, bool _fallClear) {
		mSpeed		= _speed;
		mMass		= _mass;
		mRot		= _rot;
		mGeneration	= _generation;
		mId			= _id;
		mEnemySpeed	= _enemySpeed;
		mFallClear	= _fallClear;
	}
}
