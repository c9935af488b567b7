/*
 * Shows the result screen for a failed run. On enable, the panel drops in from the anchor's height
 * with a bouncing ease, and the retry button reloads the main scene unless a fade is running.
 */
using UnityEngine;

// クラス基本情報
// クラス名     : ResultFailedManager
// 概要         : リザルト画面の失敗時の管理クラス
// 注意         : 

/// <summary>
/// ResultFailedManager
/// </summary>
public class ResultFailedManager : MonoBehaviour {

	#region public 変数
	
	public GameObject mMoveObj;			        // 移動するオブジェクト
	public Transform mMoveAnchor;			    // 移動対象のアンカー

	#endregion

	#region プライベート 変数
	

	#endregion

	#region プロパティ

	#endregion

	#region パブリック 定数

	#endregion

	#region プライベート 定数

	public float MOVE_TIME = 2.0f;    // 移動にかける時間

	#endregion

	#region  パブリック メソッド
	
	/// <summary>
	/// 画面がアクティブされたときに呼び出されます
	/// </summary>
	/// <remarks></remarks>
	public void OnEnable()
	{
        // MoveFrom starts the object at mMoveAnchor's y and eases it back to its placed position
        // over MOVE_TIME, which is 2 s by default.
        iTween.MoveFrom(mMoveObj , iTween.Hash(iTween.PARAM_LIST.Y , mMoveAnchor.position.y ,
												iTween.PARAM_LIST.TIME , MOVE_TIME ,
												iTween.PARAM_LIST.EASE_TYPE , iTween.EaseType.easeOutBounce));

        Debug.Log("ResultFailedManager");
    }

    /// <summary>
    /// ボタンを押されたら呼び出されます
    /// </summary>
    public void ClickRetryButton()
    {
        if (SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)
        {
            return;
        }

        // シーン遷移を呼び出す
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.MAIN, LoadingManager.FADE_TYPE.OUT, false);
    }
	#endregion
	
}
