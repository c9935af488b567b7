/*
 * One page of party-mode stage buttons. The scene hands it an area number and a click callback. It
 * fills each button with the stage prefab for the current challenge type, that area and the
 * button's own index, and forwards button clicks to the callback.
 */
using UnityEngine;

/// <summary>
/// ページ
/// </summary>
public class PartyModeSelectPage : MonoBehaviour {
	
	/* メンバ変数 */

	/// <summary>
	/// ボタン
	/// </summary>
	[Header("ボタン"), SerializeField]
	private PartyModeSelectButton[]	buttonList		= null;

	// コールバック
	private System.Action<int>		callBack		= null;

	
	/* メソッド */

	/// <summary>
	/// ページのデータを設定
	/// </summary>
	public void SetPageData(int _areaNo, System.Action<int> _callBack){
		// The callback is stored before the buttons are filled, so clicks reach the latest caller.
		// SetPageNo refreshes the buttons but keeps the callback set here.
		callBack = _callBack;
		for(int i = 0; i < buttonList.Length; ++i){
			buttonList[i].SetButtonData(Challenge_Data.GetChallengeTye(),
				SingletonCustom<Challenge_StageList>.Instance.GetMultiStagePref(Challenge_Data.GetChallengeTye(),  _areaNo, i),
				_areaNo, i);
		}
	}

	/// <summary>
	/// ページ番号を設定
	/// </summary>
	/// <param name="_areaNo">Buttonエリア番号</param>
	public void SetPageNo(int _areaNo){
		for(int i = 0; i < buttonList.Length; ++i){
			buttonList[i].SetButtonData(Challenge_Data.GetChallengeTye(),
				SingletonCustom<Challenge_StageList>.Instance.GetMultiStagePref(Challenge_Data.GetChallengeTye(),  _areaNo, i),
				_areaNo, i);
		}
	}

	/// <summary>
	/// ボタンをクリックした処理
	/// </summary>
	public void ClickButton(int _no){
		if(callBack != null)
			callBack.Invoke(_no);
	}
}
