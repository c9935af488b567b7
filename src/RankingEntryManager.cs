/*
 * Shows a scale-animated user-name entry dialog, but only until a name has been saved once on this
 * device. OpenDialog loads the saved name into the label and input fields, pops the dialog in and
 * raises a touch guard. Update copies the input text into the label every frame. ClickOkButton
 * checks that label and, if it passes, saves the name, closes the dialog and sets the flag.
 * Closing shrinks the dialog, then DialogClose hides it, drops the guard and invokes the stored
 * callback. IsNonEffectiveName runs the same check on a name passed in and, if it fails, reopens
 * the dialog after the error dialog is dismissed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ユーザー名入力ダイアログ
/// </summary>
public class RankingEntryManager : MonoBehaviour
{
	//---------------------------------
	// 変数
	//---------------------------------
	private const string PREF_NAME_CHANGE = "PREF_NAME_CHANGE"; // 名前を一度でも変更した

	/// <summary>
	/// Holds a single value, but every switch below branches on it, so a new type needs a case in
	/// each of them.
	/// </summary>
	public enum DIALOG_TYPE
	{
		USER_NAME = 0,	//	ユーザー名入力
	}

	/// <summary>
	/// The default value 0 is USER_NAME, so Update mirrors the input into the label even before
	/// OpenDialog has run.
	/// </summary>
	private DIALOG_TYPE mDialogType;

	public delegate void CallBackMethod();
	/// <summary>
	/// Invoked at the end of DialogClose when not null. It is never called when OpenDialog returns
	/// early because the name-change flag is set.
	/// </summary>
	private CallBackMethod mCallBack;

	[Header("ユーザー名")]
	[SerializeField]
	private TextMesh mUserName;
	[Header("ユーザー名(入力先)")]
	[SerializeField]
	private Text mUserNameInput;
	[Header("ユーザー名(インプット)")]
	[SerializeField]
	private InputField mInputField;
	[Header("ユーザー情報設定ダイアログ")]
	[SerializeField]
	private GameObject mUserDataDialog;
	[Header("タッチガード")]
	[SerializeField]
	private GameObject mTouchGuard;
	[Header("ダイアログ文章")]
	[SerializeField]
	private TextMesh[] mDialogTextNameEdit;

	/// <summary>
	/// Assigned only in OpenDialog. CloseDialog, DialogContract and DialogClose all scale or hide
	/// it, so they need OpenDialog to have run first.
	/// </summary>
	private GameObject mDialog;

	//---------------------------------
	// インスタンスメソッド
	//---------------------------------
	/// <summary>
	/// ダイアログを閉じるコルーチン
	/// </summary>
	IEnumerator _CloseDialog( )
	{
		//1フレーム待機
		yield return null;

		CloseDialog();
	}

	/// <summary>
	/// 毎フレーム呼び出し
	/// </summary>
	void Update( )
	{
		switch( mDialogType )
		{
		//	ユーザー名入力
		case DIALOG_TYPE.USER_NAME:
			if( mUserName.text != mUserNameInput.text )
			{
				mUserName.text	= mUserNameInput.text;
			}
		break;
		}
	}

	/// <summary>
	/// ダイアログ表示
	/// </summary>
	public void OpenDialog( CallBackMethod _method, DIALOG_TYPE _type )
	{
		// 一度変更してたら出さない
		if( PlayerPrefs.GetInt( PREF_NAME_CHANGE, 0 ) == 1 ) return;

		// Reached only while the name-change flag is unset. Once the flag is set, nothing is shown
		// and the callback passed in is dropped.
		mDialogType	= _type;
		mCallBack = _method;

		switch( _type )
		{
		//	ユーザー名入力
		case DIALOG_TYPE.USER_NAME:
			mDialog = mUserDataDialog;

			// Seeds all three text fields with the same saved name, so Update has no difference to
			// copy on the first frame.
			string	name = GameSaveData.GetKeshigomukunUserName();
			mUserName.text	=
			mInputField.text	= name;
			mUserNameInput.text	= name;
		break;
		}

		// ダイアログ表示
		mDialog.SetActive( true );
		// The dialog starts at scale 0. A zero-time tween pins it there, then a 0.5 s easeOutBack
		// tween grows it to 1, overshooting slightly before it settles.
		mDialog.transform.SetLocalScale( 0, 0 );

		iTween.ScaleTo( mDialog, iTween.Hash(iTween.PARAM_LIST.X, 0f
											, iTween.PARAM_LIST.Y, 0f
											, iTween.PARAM_LIST.TIME, 0f ) );
		Debug.Log( "ダイアログ表示" );
		iTween.ScaleTo( mDialog, iTween.Hash(iTween.PARAM_LIST.X, 1f
											, iTween.PARAM_LIST.Y, 1f
											, iTween.PARAM_LIST.TIME, 0.5f
											, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack ));

		// Switched off again only in DialogClose's USER_NAME case.
		mTouchGuard.SetActive( true );
	}

	/// <summary>
	/// ダイアログのOKボタンを押した
	/// </summary>
	void ClickOkButton( )
	{
		switch ( mDialogType )
		{
		//	ユーザー名入力
		case DIALOG_TYPE.USER_NAME:
			// Checks the label, which Update keeps equal to the input. Both rejections break
			// before saving but still reach the OK sound. For example, "" gets the enter-text
			// message, a name made only of half- or full-width spaces gets the non-blank message,
			// and "Ann" is saved.
			if(mUserName.text.Length == 0)
			{
				SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("文字を入力" + System.Environment.NewLine + "してください");
				break;
			}
			else if( ! IsCheckSpaceOnly( mUserName.text ) )
			{
			}
			else
			{
				// 空白文字以外
				SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("空白文字以外を"+ System.Environment.NewLine + "入力してください");
				break;
			}

			// The name is saved and the close animation started before the flag is set, and
			// nothing after the flag reopens the dialog.
			GameSaveData.SetKeshigomukunUserName( mUserName.text );
			CloseDialog();

			//名前を編集したフラグ
			PlayerPrefs.SetInt( PREF_NAME_CHANGE, 1 );
			break;

		default:
			mDialog.SetActive( false );
			mDialog = mUserDataDialog;
			mDialogType	= DIALOG_TYPE.USER_NAME;
			break;
		}

		// Plays on every path, including rejected input.
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK02 );
	}
	/// <summary>
	/// 空白文字のみか調べる
	/// </summary>
	/// <returns>true:空白文字のみ</returns>
	private bool	IsCheckSpaceOnly( string _name )
	{
		// Only the ASCII space and the full-width space U+3000 count as blank, so a tab counts as
		// a real character. An empty string returns true, but both callers check for length 0
		// first.
		for(int i = 0; i < _name.Length; i++)
		{
			// 空白文字以外
			char	s = _name[i];
			if(s.ToString() != " " && _name[i].ToString() != "　" )
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	private void CloseDialog( )
	{
		// The shrink lasts 0.5 s and the hide waits 0.6 s, so the dialog is hidden only after the
		// animation ends.
		DialogContract( );

		// コルーチン開始
		StartCoroutine( DialogClose() );
	}

	public void 		DialogContract( )
	{
		// ダイアログ縮小
		iTween.ScaleTo( mDialog, iTween.Hash( iTween.PARAM_LIST.X, 0f
											, iTween.PARAM_LIST.Y, 0f
											, iTween.PARAM_LIST.TIME, 0.5f
											, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack ));
	}

	public IEnumerator		DialogClose( )
	{
		yield return new WaitForSeconds( 0.6f );
		Debug.Log( "DialogClose" );
		mDialog.SetActive( false );

		// While hidden, the scale is reset to 0 instantly so the next OpenDialog starts from the
		// collapsed size.
		iTween.ScaleTo( mDialog, iTween.Hash(iTween.PARAM_LIST.X, 0f
											, iTween.PARAM_LIST.Y, 0f
											, iTween.PARAM_LIST.TIME, 0f ) );
		switch ( mDialogType )
		{
			//	ユーザー名入力
			case DIALOG_TYPE.USER_NAME:
				mTouchGuard.SetActive( false );
			break;

		}

		//	コールバック登録があれば呼ぶ
		if( mCallBack != null )
		{
			mCallBack();
		}
	}

	public bool IsShow()
	{
		// Reads the serialized dialog directly, so it works before OpenDialog has assigned
		// mDialog.
		return mUserDataDialog.activeSelf;
	}

	public string GetUserName()
	{
		return mUserName.text;
	}

	public bool IsNonEffectiveName( string _name, CallBackMethod _method, DIALOG_TYPE _type )
	{
		// Stored first so that the parameterless OpenDialog, reached after the error dialog,
		// reopens with this type and callback.
		mDialogType = _type;
		mCallBack = _method;

		if(_name.Length == 0)
		{
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("文字を入力" + System.Environment.NewLine + "してください", gameObject, "OpenDialog" );
			return true;
		}
		else if( ! IsCheckSpaceOnly( _name ) )
		{
		}
		else
		{
			// 空白文字以外
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("空白文字以外を" + System.Environment.NewLine + "入力してください", gameObject, "OpenDialog" );
			return true;
		}

		// A return of false means the name passed both checks and no dialog was opened.
		return false;
	}

	private void OpenDialog()
	{
		StartCoroutine(_OpenDialog());
	}

	private IEnumerator _OpenDialog()
	{
		// Polls once per frame until the error dialog closes. The reopen that follows is still
		// skipped if the name-change flag is set.
		while (SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog())
		{
			yield return null;
		}

		OpenDialog(mCallBack, mDialogType);
	}


	//---------------------------------
	// インスペクタから呼び出すメソッド
	//---------------------------------
	public void ClickPrivacyPolicyButton()
	{
		// Plays the button sound, then opens the agreement page in the external browser.
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		Application.OpenURL("https://mb.api.cloud.nifty.com/2013-09-01/applications/YOUR_APP_ID/publicFiles/agreement_all.html");
	}
}
