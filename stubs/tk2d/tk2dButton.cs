// Stand-in of 2D Toolkit's tk2dButton: a tap (the engine's OnMouseUpAsButton) sends messageName to targetObject.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";

	// タップされたとき：無効なら何もしない
	void OnMouseUpAsButton()
	{
		if (enabled) targetObject.SendMessage(messageName);
	}
}
