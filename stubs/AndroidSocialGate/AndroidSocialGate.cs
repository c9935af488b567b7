// Android の共有インテント(AndroidSocialGate)の代役: 共有画面は無いので内容をログに出すだけ
using UnityEngine;

public class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, string subject)
	{
		// Only logs; the plugin opens Android's share chooser.
		Debug.Log("StartShareIntent: " + caption + " " + message);
	}
}
