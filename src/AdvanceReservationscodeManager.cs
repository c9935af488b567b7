/*
 * Shows an animated dialog where the player types a reservation code, and grants eraser points
 * once per device when the code matches an entry in a fixed list. OpenDialog shrinks the dialog to
 * near zero, activates it and grows it to full size while switching on a touch guard.
 * ClickReturnButton shrinks it again, and a coroutine hides both objects after the same half
 * second. ClickGetButton checks a PlayerPrefs flag, then empty input, then the code. A match in
 * CheckInvitationCode shows the reward message, adds the points and sets the flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AdvanceReservationsCodeManager : SingletonCustom<AdvanceReservationsCodeManager> 
{
	[SerializeField, Label("入力コード")]
	private Text mInvitationCode = null;
	
	[SerializeField, Label("ダイアログ")]
	private GameObject mDialogObj = null;
	
	[SerializeField, Label("タッチガード")]
	private GameObject mTouchBack = null;

	/// <summary>
	/// Parallel to GET_REWARD_POINT: the code at index i grants the points at index i, so both
	/// arrays must keep the same length and order.
	/// </summary>
	private string[] INVITATION_CODE = new string[] { "pixel_sat_201509", "pixel_box_201509" };
	/// <summary>
	/// PlayerPrefs key. A stored 1 means the reward was already claimed, and a missing key reads as
	/// 0.
	/// </summary>
	private string GET_REWARD = "GET_REWARD";	
	private int[] GET_REWARD_POINT = new int[] { 2000, 3000 };


	public void OpenDialog()
	{
		// Starts the dialog at 1% scale on X and Y so the following tween visibly grows it. Z
		// stays 1.
		CalcManager.mCalcVector3 = CalcManager.mVector3Zero;
		CalcManager.mCalcVector3.x = 0.01f;
		CalcManager.mCalcVector3.y = 0.01f;
		CalcManager.mCalcVector3.z = 1;
		mDialogObj.transform.localScale = CalcManager.mCalcVector3;
		// A zero-time tween pins the scale at 0.01 before the object is activated.
		iTween.ScaleTo(mDialogObj, iTween.Hash(
			iTween.PARAM_LIST.X, 0.01f,
			iTween.PARAM_LIST.Y, 0.01f,
			iTween.PARAM_LIST.TIME, 0f
		));
		mDialogObj.SetActive(true);
		// easeOutBack overshoots past 1 slightly before settling, over 0.5 seconds.
		iTween.ScaleTo(mDialogObj, iTween.Hash(
			iTween.PARAM_LIST.X, 1f,
			iTween.PARAM_LIST.Y, 1f,
			iTween.PARAM_LIST.TIME, 0.5f,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
			));
		// The touch guard is switched on together with the dialog, and _DialogClose switches both
		// off.
		mTouchBack.SetActive(true);
	}

	void Update () 
	{
		
	}

	private void ClickReturnButton()	//戻るボタン.
	{
		Debug.Log("ClickReturnButton");
		iTween.ScaleTo(mDialogObj.gameObject, iTween.Hash(
				iTween.PARAM_LIST.X, 0.01f,
				iTween.PARAM_LIST.Y, 0.01f,
				iTween.PARAM_LIST.TIME, 0.5f,
				iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack
				));
		// The coroutine waits 0.5 s, matching the shrink tween, so the dialog is hidden only after
		// it has shrunk.
		StartCoroutine(_DialogClose());
		
		SingletonCustom<AudioManager>.Instance.SePlay(
			AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1
		);
	}
	
	private IEnumerator _DialogClose()
	{
		yield return new WaitForSeconds(0.5f);
		mDialogObj.SetActive(false);
		mTouchBack.SetActive(false);
	}

	private void ClickGetButton()
	{
		Debug.Log("ClickGetButton");
		
		SingletonCustom<AudioManager>.Instance.SePlay(
			AudioManager.SE_INDEX.BUTTON_OK01, false, 0, 1, 1
		);

		// The order matters: a claimed reward blocks everything, then empty input, then a wrong
		// code. On a correct code CheckInvitationCode opens the success dialog itself, so no
		// branch here fires.
		if (IsGetReward())
		{
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "報酬は既に受け" + System.Environment.NewLine + "取り済みです", null, "", -1, false, 1);
		} else if (mInvitationCode.text == string.Empty)
		{
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "コードを入力して下さい", null, "", 9, false, 1);
		} else if (CheckInvitationCode( mInvitationCode.text ) == false)
		{
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "コードが間違っています", null, "", 9, false, 1);
		}
	}

	private bool CheckInvitationCode(string _invitationCode)
	{
		for (int i = 0; i < INVITATION_CODE.Length; i++)
		{
			if (_invitationCode == INVITATION_CODE[i])
			{

				// Example: a match at index 1 shows and adds 3000 points.
				SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "事前予約報酬として" + System.Environment.NewLine + GET_REWARD_POINT[i] + "Pを" + System.Environment.NewLine + "受け取りました!", null, "", -1, false, 1);
				GameSaveData.AddEraserPoint(GET_REWARD_POINT[i]);
				GetReward();
				
				return true;
			}
		}
		
		return false;
	}
	
	private bool IsGetReward()
	{
		return PlayerPrefs.GetInt(GET_REWARD, 0) == 1;
	}

	private void GetReward()
	{
		PlayerPrefs.SetInt(GET_REWARD, 1);
	}
}
