/*
 * A singleton dialog that scales in and hides the native ad while open. Closing stores a
 * persistent flag in PlayerPrefs, scales the dialog to zero, then after 0.5 s deactivates it and
 * shows the ad again. The icon button opens a store page whose language follows
 * Define.IsEnglishLanguage.
 */
using UnityEngine;
using System.Collections;

public class ClusterBattleCollaboDialog : SingletonCustom<ClusterBattleCollaboDialog> {
	[SerializeField]
	private GameObject dialog;

	static string PREF_IS_CB_DIALOG_OPEN = "PREF_IS_CB_DIALOG_OPEN_0";
	public static bool isCBDialogOpen {
		get {
			// The flag is stored as the int 1 or 0, and a missing key reads as false.
			return PlayerPrefs.GetInt (PREF_IS_CB_DIALOG_OPEN, 0) == 1;
		}
		set {
			PlayerPrefs.SetInt (PREF_IS_CB_DIALOG_OPEN, value ? 1 : 0);
			PlayerPrefs.Save ();
		}
	}

	public void Open () {
		dialog.SetActive (true);
		AdManager.Instance.HideNativeAd (true);
		iTween.ScaleTo (dialog, iTween.Hash (
			iTween.PARAM_LIST.X, 1f,
			iTween.PARAM_LIST.Y, 1f,
			iTween.PARAM_LIST.TIME, 0.5f,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));
	}

	public void ClickCloseButton () {
		isCBDialogOpen = true;
		iTween.ScaleTo (dialog, iTween.Hash (
			iTween.PARAM_LIST.X, 0f,
			iTween.PARAM_LIST.Y, 0f,
			iTween.PARAM_LIST.TIME, 0.5f,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack));

		StartCoroutine (_ObjHide ());
		SingletonCustom<AudioManager>.Instance.SePlay (
			AudioManager.SE_INDEX.BUTTON_OK01
		);
	}

	IEnumerator _ObjHide () {
		// The wait matches the 0.5 s scale tween, so the dialog is deactivated only after it has
		// shrunk away.
		yield return new WaitForSeconds (0.5f);
		dialog.SetActive (false);
		AdManager.Instance.ShowNativeAd (true);
	}

	public void ClickIconButton () {
		if(Define.IsEnglishLanguage ())
			Application.OpenURL("market://details?id=com.example.clusterbattle&hl=en");
		else
			Application.OpenURL("market://details?id=com.example.clusterbattle&hl=jp");
	}

	public bool IsOpen () {
		// This stays true during the closing animation until the coroutine deactivates the dialog.
		return dialog.activeSelf;
	}
}
