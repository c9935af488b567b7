using UnityEngine;

public class ShowClearObjCnt : MonoBehaviour {

	[SerializeField]
	[Header("表示テキスト")]
	private TextMesh showText;

	[SerializeField]
	[Header("プレイヤー番号")]
	private int playerNo;

	// Use this for initialization
	void Start ()
	{
		this.showText.text = "0";
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Refreshed every frame; needs the stage's per-player lists, so it only works on
		// party-mode clear types.
		this.showText.text = SingletonCustom<Challenge_StageManager>.Instance.GetPartyModeStage().GetClearObjCnt(this.playerNo).ToString();
	}
}
