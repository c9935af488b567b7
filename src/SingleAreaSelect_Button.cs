using UnityEngine;

public class SingleAreaSelect_Button : MonoBehaviour {

	private Scene_SingleAreaSelect		mTarget;			// 送るシーン
	
	public GameObject mClearMark;

	private string NAME_BASE = "Button";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// 送るシーンを指定する
	/// </summary>
	public void SetSendTarget(Scene_SingleAreaSelect _target) {
		mTarget = _target;
	}
	
	/// <summary>
	/// ボタンを押した処理
	/// </summary>
	public void ClickButton() {

		// The button number comes from the object's name, so "Button3" sends 3. A name without a
		// plain number after "Button" makes int.Parse throw.
		mTarget.ClickButton(int.Parse(name.Replace(NAME_BASE, string.Empty)));
	}
}
