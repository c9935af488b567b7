/*
 * Shows a modal dialog in two forms. The single form displays centre text and makes the whole
 * panel one button, which routes through ClickDialogButton to an optional target. The multi-button
 * form queues each request in parallel lists and builds buttons only for the head entry.
 * ClickButton messages the chosen target, dequeues the head and shrinks the panel, then
 * DialogClose builds the next queued entry. mTouchBlock, and the back object when requested, are
 * switched on while a dialog opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Five parallel queues hold one entry per pending multi-button dialog; index 0 is the one on
/// screen.
/// </summary>
public class Tk2dDialogManager : SingletonCustom<Tk2dDialogManager> 
{
	enum DIALOG_STATE
	{
		EXPAND,
		OPEN,
		CONTRACT,
		CLOSE,
	}
	
	private DIALOG_STATE mDialogState;
	public Tk2dDialogButton mDialogButtonPref;
	public Transform mButtonAnchor;
	public TextMesh mDialogText;
	public tk2dSpriteController mDialog;
	private Vector3 mCalcVector3;

	public tk2dButton mDialogWholeButton;
	public BoxCollider mDialogCollider;
	private GameObject mDialogSingleTarget;
	private string mDialogSingleMessage;

	[SerializeField] private GameObject mTouchBlock;
	[SerializeField] private GameObject mBackObject;
	public TextMesh mDialogCenterText;
	/// <summary>
	/// Holds the default centre-text size cached in Awake, used when a caller passes −1.
	/// </summary>
	private float mDialogCenterTextSize;

	private List<GameObject[]> mTargetObj = new List<GameObject[]>();
	private List<string[]> mSendMessage = new List<string[]>();
	private List<string[]> mButtonText = new List<string[]>();
	private List<string> mDialogTexts = new List<string>();
	private List<float> mFontSizes = new List<float>();
	/// <summary>
	/// Holds the buttons on screen for the head queue entry; they are destroyed on every close.
	/// </summary>
	private List<Tk2dDialogButton> mDialogButton = new List<Tk2dDialogButton>();
	public static readonly string BUTTON_BASE_NAME = "DialogButton"; 

	#region UNITY_FUNCTIONS
	
	public void Awake()
	{
		mDialogCenterTextSize = mDialogCenterText.characterSize;
	}

	private void Update()
	{
		switch (mDialogState)
		{
		case DIALOG_STATE.EXPAND:
			break;
		case DIALOG_STATE.OPEN:
			break;
		case DIALOG_STATE.CONTRACT:
			break;
		case DIALOG_STATE.CLOSE:
			break;
		}
	}
	
	#endregion
	
	/// <summary>
	/// のダイアログボタン押下処理
	/// </summary>
	public void ClickButton(int _no)
	{
		Debug.Log("ClickButton");
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		// A null target only skips the message; the entry is still dequeued.
		if (mTargetObj[0][_no] != null)
		{
			mTargetObj[0][_no].SendMessage(mSendMessage[0][_no]);
		}

		// The head is removed from every queue list before DialogClose runs, so its
		// mTargetObj.Count check sees only the remaining entries.
		mTargetObj.RemoveAt(0);
		mSendMessage.RemoveAt(0);
		mButtonText.RemoveAt(0);
		mDialogTexts.RemoveAt(0);
		mFontSizes.RemoveAt(0);
		// The 0.5 s shrink matches the 0.5 s wait in DialogClose, so the panel is hidden only
		// after it has shrunk.
		DialogContract();	
		StartCoroutine(DialogClose());
	}

	/// <summary>
	/// This single-message form never touches the queues, and _bgSizeY sets the panel's Y scale
	/// through SetScale.
	/// </summary>
	public void OpenDialog(string _dialogText, GameObject _target = null, string _message = "", float _fontSize = -1f, bool _backActive = false, float _bgSizeY = 1f)
	{
		if (_fontSize == -1f)
		{
			_fontSize = mDialogCenterTextSize;
		}
		mDialogCenterText.characterSize = _fontSize;
		mDialogCenterText.text = _dialogText;
		mDialogWholeButton.enabled = true;
		// The panel's tk2dButton sends ClickDialogButton to this object.
		mDialogWholeButton.targetObject = gameObject;
		mDialogWholeButton.messageName = "ClickDialogButton";
		mDialogSingleTarget = _target;
		mDialogSingleMessage = _message;
		mDialogCollider.enabled = true;
		mDialog.transform.SetLocalPositionY(0f);
		mDialog.gameObject.SetActive(true);
		mDialog.SetScale(mDialog.ScaleX, _bgSizeY);
			
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
		CalcManager.mCalcVector3.z = 1;
		mDialog.transform.localScale = CalcManager.mCalcVector3;
		// Snaps the scale to 0.01 at once, then grows it to 1 over 0.5 s with an easeOutBack
		// overshoot.
		iTween.ScaleTo(mDialog.gameObject, iTween.Hash(iTween.PARAM_LIST.X, 0.01f,
		                                               iTween.PARAM_LIST.Y, 0.01f,
		                                               iTween.PARAM_LIST.TIME, 0f));
		iTween.ScaleTo(mDialog.gameObject, iTween.Hash(iTween.PARAM_LIST.X, 1f,
		                                               iTween.PARAM_LIST.Y, 1f,
		                                               iTween.PARAM_LIST.TIME, 0.5f,
		                                               iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));

		mTouchBlock.SetActive(true);
		if (_backActive)
		{
			mBackObject.SetActive(true);
		}
	}

	/// <summary>
	/// Waits _waitTime seconds in a coroutine, then opens the single form with the back object
	/// hidden and a Y scale of 1.
	/// </summary>
	public void OpenDialogDelay(string _dialogText, GameObject _target = null, string _message = "", float _fontSize = -1f, float _waitTime = 0f)
	{
		StartCoroutine(_OpenDialog(_dialogText, _target, _message, _fontSize, _waitTime));
	}
	public IEnumerator _OpenDialog(string _dialogText, GameObject _target, string _message, float _fontSize, float _waitTime)
	{
		yield return new WaitForSeconds(_waitTime);
		OpenDialog(_dialogText, _target, _message, _fontSize);
	}

	public void OpenDialog(string _dialogText, GameObject[] _target, string[] _message, string[] _buttonText, float _fontSize = -1f, bool _backActive = false, float _buttonSpace = 0.3f)
	{
		if (_fontSize == -1f)
		{
			_fontSize = mDialogCenterTextSize;
		}
		// The text is queued with the buttons and applied when the dialog is built.
		mDialogTexts.Add(_dialogText);
		mFontSizes.Add(_fontSize);

		mTargetObj.Add(_target);
		mSendMessage.Add(_message);
		mButtonText.Add(_buttonText);

		// A request that arrives while a dialog is shown only waits in the queue; it is built when
		// DialogClose runs.
		if (!mDialog.gameObject.activeSelf)
		{
			CreateButton(_buttonSpace);
		}
		mTouchBlock.SetActive(true);
		if (_backActive)
		{
			mBackObject.SetActive(true);
		}
	}

	/// <summary>
	/// ボタン作成
	/// </summary>
	private void CreateButton(float _space = 0.3f)
	{	
		// This returns at once here, because both callers reach this point with the panel hidden,
		// so the head entry is kept.
		DirectDialogClose();
		mDialogText.characterSize = mFontSizes[0];
		mDialogText.text = mDialogTexts[0];
		// Example of the spacing: with panel width 4, button width 1, space 0.3 and 2 buttons, x =
		// (4 + 0.6) / 3 ≈ 1.53. Starting at −x/2 then places the buttons at ±0.77 around
		// mButtonAnchor.
		float x = (mDialog.GetSize().x + mDialogButtonPref.GetWidth() * _space * (mTargetObj[0].Length)) / (mTargetObj[0].Length + 1);
		mCalcVector3 = Vector3.zero;
		mCalcVector3.x = -(x * (mTargetObj[0].Length - 1)) / 2f;
		
		for (int i = 0; i < mTargetObj[0].Length; i++)
		{
			mDialogButton.Add(Instantiate(mDialogButtonPref, mButtonAnchor.position, mDialogButtonPref.transform.rotation) as Tk2dDialogButton);
			mDialogButton[mDialogButton.Count - 1].transform.parent = mButtonAnchor;
			mDialogButton[mDialogButton.Count - 1].transform.localPosition = mCalcVector3;
			mDialogButton[mDialogButton.Count - 1].transform.localScale = mDialogButtonPref.transform.localScale;
			mDialogButton[mDialogButton.Count - 1].SetButtonText(mButtonText[0][i]);
			// The name carries the index that Tk2dDialogButton.ClickButton parses back.
			mDialogButton[mDialogButton.Count - 1].gameObject.name = BUTTON_BASE_NAME + i;
			mCalcVector3.x += x;
		}
		
		mDialog.transform.SetLocalPositionY(0f);
		mDialog.gameObject.SetActive(true);
		CalcManager.mCalcVector3.x = CalcManager.mCalcVector3.y = 0.01f;
		CalcManager.mCalcVector3.z = 1f;
		mDialog.transform.localScale = CalcManager.mCalcVector3;
		iTween.ScaleTo(mDialog.gameObject, iTween.Hash(iTween.PARAM_LIST.X, 0.01f,
		                                               iTween.PARAM_LIST.Y, 0.01f,
		                                               iTween.PARAM_LIST.TIME, 0f));
		// Snaps the scale to 0 before the 0.5 s grow to 1.
		iTween.ScaleTo(mDialog.gameObject, iTween.Hash(iTween.PARAM_LIST.X, 0f,
		                                               iTween.PARAM_LIST.Y, 0f,
		                                               iTween.PARAM_LIST.TIME, 0f));		
		iTween.ScaleTo(mDialog.gameObject, iTween.Hash(iTween.PARAM_LIST.X, 1f,
		                                               iTween.PARAM_LIST.Y, 1f,
		                                               iTween.PARAM_LIST.TIME, 0.5f,
		                                               iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));
	}

	/// <summary>
	/// ダイアログ・ボタン収縮処理
	/// </summary>
	public void DialogContract()
	{
		iTween.ScaleTo(mDialog.gameObject, iTween.Hash(iTween.PARAM_LIST.X, 0f,
		                                               iTween.PARAM_LIST.Y, 0f,
		                                               iTween.PARAM_LIST.TIME, 0.5f,
		                                               iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack));
	}
	
	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	public IEnumerator DialogClose()
	{
		yield return new WaitForSeconds(0.5f);
		Debug.Log("DialogClose");
		mDialog.gameObject.SetActive(false);
		mDialogText.text = string.Empty;
		mDialogCenterText.text = string.Empty;
		for (int i = mDialogButton.Count - 1; i >= 0; i--)
		{
			Destroy(mDialogButton[i].gameObject);
		}
		mDialogButton.Clear();
		// Entries built from here use CreateButton's default spacing of 0.3, not the _buttonSpace
		// given when they were queued.
		if (mTargetObj.Count > 0)
		{
			// The next queued dialog's buttons are built after the loop above destroys every
			// old entry of mDialogButton.
			CreateButton();	
		}
		mTouchBlock.SetActive(false);
		mBackObject.SetActive(false);
	}

	/// <summary>
	/// 即ダイアログを閉じる
	/// </summary>
	public void DirectDialogClose()
	{
		// Acts only while the panel is shown. It then drops the head queue entry, zeroes the X and
		// Y scale while keeping Z, and tears down the text, buttons and blockers without
		// animation.
		if (!mDialog.gameObject.activeSelf)
		{
			return;
		}
		if (mTargetObj.Count > 0)
		{
			mTargetObj.RemoveAt(0);
		}
		if (mSendMessage.Count > 0)
		{
			mSendMessage.RemoveAt(0);
		}
		if (mButtonText.Count > 0)
		{
			mButtonText.RemoveAt(0);
		}
		if (mDialogTexts.Count > 0)
		{
			mDialogTexts.RemoveAt(0);
			// mFontSizes is always added alongside mDialogTexts, so it shares that count check.
			mFontSizes.RemoveAt(0);
		}

		mCalcVector3 = mDialog.transform.localScale;
		mCalcVector3.x = 0f;
		mCalcVector3.y = 0f;
		mDialog.transform.localScale = mCalcVector3;
		mDialog.gameObject.SetActive(false);
		mDialogText.text = string.Empty;
		mDialogCenterText.text = string.Empty;
		for (int i = mDialogButton.Count - 1; i >= 0; i--)
		{
			Destroy(mDialogButton[i].gameObject);
		}
		mDialogButton.Clear();
		mTouchBlock.SetActive(false);
		mBackObject.SetActive(false);
	}

	public void ClickDialogButton()
	{
		if (mDialogSingleTarget != null)
		{
			mDialogSingleTarget.SendMessage(mDialogSingleMessage);
		}
		// Disabling the button and collider stops further taps while the panel contracts.
		mDialogWholeButton.enabled = false;
		mDialogCollider.enabled = false;
		DialogContract();
		StartCoroutine(DialogClose());
	}

	public bool IsOpenDialog()
	{
		// True while either form is shown or contracting, until DialogClose hides the panel.
		return mDialog.gameObject.activeSelf;
	}

	public void SetLocalPosY(float _posY)
	{
		mDialog.transform.SetLocalPositionY(_posY);
	}
}
