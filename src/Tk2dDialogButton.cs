/*
 * Shows one dialog choice and reports its index when pressed.
 */
using UnityEngine;

public class Tk2dDialogButton : MonoBehaviour 
{
	public TextMesh mText;
	public tk2dSpriteController mTexture;

	public void ClickButton()
	{
		// The index comes from the object's name; for example, "DialogButton2" gives 2.
		transform.parent.parent.parent.gameObject.SendMessage("ClickButton", int.Parse(gameObject.name.Replace(Tk2dDialogManager.BUTTON_BASE_NAME, string.Empty)));
	}

	public void SetButtonText(string _text)
	{
		mText.text = _text;
	}

	public float GetWidth()
	{
		return mTexture.GetSize().x;
	}
}
