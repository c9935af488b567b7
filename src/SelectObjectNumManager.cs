/*
 * Holds the choice made on the object-count selection screen. Three buttons set the count to 2, 3
 * or 4 and raise a pressed flag, which other code reads through IsButtonDown and GetObjectNum and
 * can clear with SetButtonDownFlg.
 */
using UnityEngine;

// クラス基本情報
// クラス名     : SelectObjectNumManager
// 概要         : 使用するオブジェクトの個数を選択する画面
// 注意         : 

/// <summary>
/// SelectObjectNumManagerクラスの定義
/// </summary>
public class SelectObjectNumManager : MonoBehaviour {

	#region public 変数
	#endregion

	#region プライベート 変数
	
    // 選択された使用オブジェクトの個数
    private int mObjectNum;

    // ボタンが押されたかのフラグ
    private bool mButtonDownFlg;
	#endregion

	#region プロパティ

	#endregion

	#region パブリック 定数

	#endregion

	#region プライベート 定数

	#endregion

	#region  パブリック メソッド
	
	/// <summary>
	/// 画面がアクティブされたときに呼び出されます
	/// </summary>
	/// <remarks></remarks>
	public void OnEnable()
	{
		// バナー広告を表示する
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM , true);

        // Every enable resets to the default count of 2 with no press recorded, so a choice from
        // an earlier visit is not reused.
        mObjectNum = 2;
        mButtonDownFlg = false;
	}

    public void ClickObjTwoButton()
    {
        mObjectNum = 2;
        // The flag stays true until SetButtonDownFlg(false) or the next enable; pressing again
        // only changes the count.
        mButtonDownFlg = true;

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
    }

    public void ClickObjThreeButton()
    {
        mObjectNum = 3;
        mButtonDownFlg = true;

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
    }

    public void ClickObjFourButton()
    {
        mObjectNum = 4;
        mButtonDownFlg = true;

        // SEを再生
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
    }

    /// <summary>
    /// オブジェクトの番号を取得する
    /// </summary>
    public int GetObjectNum()
    {
        return mObjectNum;
    }

    /// <summary>
    /// ボタンが選択されたかどうか
    /// </summary>
    public bool IsButtonDown()
    {
        return mButtonDownFlg;
    }

    /// <summary>
    /// ボタンの選択フラグを変更する
    /// </summary>
    public void SetButtonDownFlg( bool _flg )
    {
        mButtonDownFlg = _flg;
    }

	#endregion
	
}
