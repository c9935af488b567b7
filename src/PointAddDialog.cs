/*
 * Writes a points-gained message to a text mesh, in English or in Japanese depending on the
 * language setting.
 */
using UnityEngine;

public class PointAddDialog :  MonoBehaviour
{
	// 本文.
	[SerializeField]TextMesh mText;

	// 獲得
	public void SetPoint(int _value)
	{
		if(Define.IsEnglishLanguage())
		{
			mText.text = "You got "+_value+"P!!";
		}
		else
		{
			mText.text =_value+"Pゲット!!";

		}
	}
}
