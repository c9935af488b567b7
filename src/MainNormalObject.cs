/*
 * Gives a physics object a random look and a hit sound. At start, one material is picked at random
 * and applied to every renderer in mObject. On each collision, a sound effect chosen by this
 * object's own tag is played through the AudioManager singleton. Contact with an object tagged
 * TargetPack whose MainObjectEraser reports player number 0 sets hitPlayerFlg.
 */
using UnityEngine;

// クラス基本情報
// クラス名     : MainNormalObject
// 概要         : メインのオブジェクト用クラス
// 注意         : 

/// <summary>
/// MainNormalObjectクラスの定義
/// </summary>
public class MainNormalObject : MainObjectBase {

	#region public 変数
	
	public GameObject[] mObject;				// オブジェクトの実体
    public Material[] mObjectMaterial;          // 実体のマテリアル

    // プレイヤーの操作にあたった時のフラグ
    private bool hitPlayerFlg;

    // 床にあたった時のフラグ
    private bool hitFloorFlg;
	#endregion

	#region プライベート 変数

	#endregion

	#region プロパティ

	#endregion

	#region パブリック 定数

	#endregion

	#region プライベート 定数

	#endregion

	#region ゲームループ

    // 最初のフレーム更新の前に呼ばれる
    void Start()
    {
        // Integer Random.Range excludes the upper bound, so the index runs from 0 to Length-1;
        // with three materials it is 0, 1 or 2. The array must hold at least one material. The
        // shared CalcManager scratch value is read back at once in the loop below.
        CalcManager.mCalcInt = Random.Range(0, mObjectMaterial.Length);

        for (int i = 0; i < mObject.Length; i++)
        {
            mObject[i].renderer.material = mObjectMaterial[CalcManager.mCalcInt];
        }
    }

	private void OnCollisionEnter( Collision col )
	{
		// The switch looks at this object's tag, not the other collider's; tags not listed play no
		// sound.
		switch( tag )
		{
			case "NormalObj":
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.OBJ_HIT07, false);
				break;

			case "PlasticObj":
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.OBJ_HIT02, false);
				break;

			case "WoodenObj":
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.OBJ_HIT03, false);
				break;

			case "MetalObj":
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.OBJ_HIT06, false);
				break;

			case "HeavyObj":
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.OBJ_HIT05, false);
				break;

			case "LightObj":
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.OBJ_HIT08, false);
				break;
		}

		// プレイヤーの操作に当たったか
		if( col.gameObject.tag ==  "TargetPack")
		if( col.gameObject.GetComponent<MainObjectEraser>().GetPlayerNo() ==  0 )
		{
			hitPlayerFlg = true;
		}
	}
	#endregion

	#region  パブリック メソッド
	
	#endregion
	
}
