/*
 * Base behaviour for main-scene objects that holds setter-supplied state (effect prefabs,
 * material, type number) and can drive a back-and-forth motion. Awake resets the flags, and
 * SetMoveDir supplies a direction and turns movement on. Once MoveDelayTime has counted below
 * zero, Update writes a cosine-shaped velocity to the rigidbody each frame.
 */
using UnityEngine;

// クラス基本情報
// クラス名     : MainObjectBase
// 概要         : メインのオブジェクトの基底クラス
// 注意         : 

/// <summary>
/// MainObjectBaseクラスの定義
/// </summary>
public class MainObjectBase : MonoBehaviour {

    #region public 変数	
    #endregion

    #region プライベート 変数
	
    // 出現演出パーティクルのプレファブ
	protected ParticleSystem mApperEffectPref;		// 演出のプレファブ
    protected ParticleSystem mApperEffect;			// 演出

    // 破壊演出のプレファブ
    protected ObjDeleteEffect mDeleteEffectPref;    // 演出のプレファブ
    protected ObjDeleteEffect mDeleteEffect;        // 演出

    // 破壊演出を出したかのフラグ
    protected bool mDeleteEffectFlg;

    // マテリアル
    protected Material mMaterial;

    // 出現演出を出したかのフラグ
	protected bool mCreateEffectFlg;

    // 動きのフラグ
    protected bool mMoveFlg;
    /// <summary>
    /// mMoveTime only advances while moving and is the phase fed to the cosine; mMoveDir is the
    /// base vector that the cosine scales.
    /// </summary>
    protected float mMoveTime;
    protected Vector3 mMoveDir;

    // オブジェクトのタイプ
    protected int mType;
	#endregion

	#region プロパティ

	#endregion

	#region パブリック 定数

	#endregion

	#region プライベート 定数

    // 移動の際の大きさ
    protected Vector3 MOVE_MAG = new Vector3(1.8f , 0.0f , 2.0f);

    //オブジェクトのスピード
    protected float MOVE_SPEED = 1.0f;

    // オブジェクトの動きの遅れタイム
    protected float MoveDelayTime = 3.5f;

	#endregion

	#region ゲームループ
	
    // ローンチのインスタンス生成直後に呼ばれる
    public void Awake()
    {
        mCreateEffectFlg = true;
        mMoveFlg = false;
        mMoveTime = 0;
        mDeleteEffectFlg = true;
    }
	
	// Updateループの間に呼ばれる
    public void Update()
	{
        // The delay counts down from the first Update whether or not mMoveFlg is set. With the
        // default 3.5 s, an object given a direction after that time starts moving at once.
        MoveDelayTime -= Time.deltaTime;

		// 動くフラグが立っているか
		if( mMoveFlg == true &&
            MoveDelayTime < 0 )
		{
			mMoveTime += Time.deltaTime;

			// Example: mMoveDir (1,0,1) gives (1,0,1) at mMoveTime 0, zero at about 1.57 s and
			// (-1,0,-1) at about 3.14 s, so the object swings with a period of about 6.28 s.
			CalcManager.mCalcVector3 = Mathf.Cos( mMoveTime ) * mMoveDir;

			// MOVE_MAG scales each axis on its own. Its y of 0 removes any vertical velocity, and
			// the example above becomes (1.8,0,2.0).
			CalcManager.mCalcVector3.x *= MOVE_MAG.x;
			CalcManager.mCalcVector3.y *= MOVE_MAG.y;
			CalcManager.mCalcVector3.z *= MOVE_MAG.z;
			
			gameObject.rigidbody.velocity = CalcManager.mCalcVector3;
		}
	}
	#endregion

	#region  パブリック メソッド

    // オブジェクトを殺す
    public void ObjectDestroy()
    {
        Destroy(gameObject);
    }

    // マテリアルをセットする
    public void SetMaterial(Material _material)
    {
        mMaterial = _material;
    }

    /// <summary>
    /// 出現演出を生成するかフラグを設定する
    /// </summary>
    public void SetCreateEffectFlg(bool _flg)
    {
        mCreateEffectFlg = _flg;
    }

    /// <summary>
    /// 出現演出のプレファブをセットする
    /// </summary>
    public void SetApeerEffect(ParticleSystem _ApperEffect)
    {
        mApperEffectPref = _ApperEffect;
    }

    /// <summary>
    /// 破壊演出のプレファブをセットする
    /// </summary>
    public void SetDeleteEffect(ObjDeleteEffect _DeleteEffect)
    {
        mDeleteEffectPref = _DeleteEffect;
    }

    /// <summary>
    /// 動くフラグの設定
    /// </summary>
    public void SetMoveFlg(bool _flg)
    {
        mMoveFlg = _flg;
    }

    /// <summary>
    /// 動く方向のベクトルを設定する
    /// </summary>
    public void SetMoveDir(Vector3 _moveDir)
    {
        // Setting a direction also enables movement, so SetMoveFlg is only needed to stop or
        // restart it.
        mMoveFlg = true;
        mMoveDir = _moveDir;
    }

    /// <summary>
    /// オブジェクトのタイプを登録する
    /// </summary>
    public void SetObjectType(int _type)
    {
        mType = _type;
    }

    /// <summary>
    /// オブジェクトのタイプを取得する
    /// </summary>
    public int GetObjectType()
    {
        return mType;
    }

	#endregion
	
}
