/*
 * Closing-confirmation dialog. When it starts to open it picks one of three house-ad images at
 * random and remembers the choice, so a tap on that image opens the matching app page. Escape or
 * the cancel button closes it, and the finish button quits the application. Every input handler
 * first checks IsBtnActive from the base dialog.
 */
using UnityEngine;

/// <summary>
/// 終了ダイアログ
/// </summary>
public class FinishDialog : SimpleDialogBase {

	#region メンバ変数

	[SerializeField]
	private MeshRenderer adImage = null;
	
	/// <summary>
	/// Holds the index 0 to 2 chosen in SettingShowAppIcon. OpenAppIcon maps the same index to the
	/// same house-ad slot (0→0, 1→4, 2→6), so the image shown and the page opened stay paired.
	/// </summary>
	private int showAdNo = 0;

	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake() {
		// ダイアログ開く状態になったら
		OnOpenStart = SettingShowAppIcon;
	}

	// 毎フレーム更新処理
	void Update() {
		if (IsBtnActive() == false) return;

		// 終了のキー
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Close();
		}
	}
	
	//アプリアイコンを設定
	private void SettingShowAppIcon(){
		
		// 広告番号を取得
		showAdNo = Random.Range(0, 3);
		
		// Random.Range with int bounds excludes the upper bound, so only cases 0, 1 and 2 can
		// occur.
		switch(showAdNo){
		case 0:
			adImage.material.SetTexture("_MainTex", AdManager.Instance.mNativeHouseAd[0]);
			break;
		case 1:
			adImage.material.SetTexture("_MainTex", AdManager.Instance.mNativeHouseAd[4]);
			break;
		case 2:
			adImage.material.SetTexture("_MainTex", AdManager.Instance.mNativeHouseAd[6]);
			break;
		}
	}
	
	
	//アプリダウンロードページへ
	private void OpenAppIcon(int _no){

		switch (_no) {
		case 0:
			Application.OpenURL(AdManager.Instance.AppURL(0));
			break;
		case 1:
			Application.OpenURL(AdManager.Instance.AppURL(4));
			break;
		case 2:
			Application.OpenURL(AdManager.Instance.AppURL(6));
			break;
		}
	}
	
	/// <summary>
	/// 終了する
	/// </summary>
	public void ClickFinishButton() {
		if (IsBtnActive() == false) return;

		Application.Quit();
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void ClickCancelButton() {
		if (IsBtnActive() == false) return;
		
		Close();

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}
	
	/// <summary>
	/// 広告アイコン
	/// </summary>
	public void ClickAdImageButton() {
		if (IsBtnActive() == false) return;
		
		//アプリのダウンロード先に飛ばす
		OpenAppIcon(showAdNo);
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}
}
