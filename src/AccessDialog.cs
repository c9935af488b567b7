/*
 * Displays a frame with a "communicating" label whose trailing dots animate, and adjusts the ad
 * banners around it. Start calls Hide, so the frame begins inactive. Show passes false to
 * AdManager for the top and bottom banners; Hide passes true for the bottom banner only.
 */
using UnityEngine;

public class AccessDialog : MonoBehaviour {

	/// <summary>フレーム</summary>
	[SerializeField]
	private GameObject frame;
	/// <summary>テキスト</summary>
	[SerializeField]
	private TextMesh text;

	/// <summary>テキストアニメ番号</summary>
	private int textAnimeNum = 0;

	/// <summary>テキストアニメタイミング</summary>
	private float textAnimeInterval = 0;

	/// <summary>シフトフラグ</summary>
	private bool shiftFlg;

	/// <summary>ネイティブ広告表示処理をするかどうか</summary>
	private bool isShowNativeAd = false;

	private void Start () {
		//	非表示
		Hide();
	}
	
	// Update is called once per frame
	void Update () {
		// Adds up frame time until 0.3 seconds, then resets it and advances the dot count
		// 0→1→2→3→0, so one full cycle takes at least 1.2 seconds; the label keeps updating while
		// the frame is hidden.
		if( textAnimeInterval < 0.3f ) {
			textAnimeInterval += Time.deltaTime;
		} else {
			textAnimeInterval = 0;
			if( textAnimeNum < 3 ) {textAnimeNum++;}
			else { textAnimeNum = 0;}

			if( textAnimeNum == 0 ) { text.text = "通信中   ";}
			if( textAnimeNum == 1 ) { text.text = "通信中.  ";}
			if( textAnimeNum == 2 ) { text.text = "通信中.. ";}
			if( textAnimeNum == 3 ) { text.text = "通信中...";}
		}

	}

	public void Show () {
		frame.SetActive( true );
		shiftFlg = false;

		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.TOP , false );
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM , false );
	}

	public void Hide () {
		frame.SetActive( false );

		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM , true );
	}

	/// <summary>
	/// シフトする
	/// </summary>
	public void Shift () {
		shiftFlg = true;
	}
}
