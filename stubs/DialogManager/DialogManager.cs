// ネイティブの選択ダイアログ(DialogManager)の代役: 表示する文をログに出し、いつも「しない(not now)」で答える
using System;
using UnityEngine;

public class DialogManager
{
	private static DialogManager sInstance = new DialogManager();

	//ボタンの文言(決定・キャンセル)
	private string mDecideLabel;
	private string mCancelLabel;

	public static DialogManager Instance
	{
		get { return sInstance; }
	}

	public void SetLabel(string decide, string cancel, string close)
	{
		mDecideLabel = decide;
		mCancelLabel = cancel;
	}

	public void ShowSelectDialog(string message, Action<bool> callback)
	{
		Debug.Log("SelectDialog: " + message + " [" + mDecideLabel + "/" + mCancelLabel + "] -> " + mCancelLabel);
		// Answers false at once; a real dialog waits for the user's tap.
		callback(false);
	}
}
