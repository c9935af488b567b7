/*
 * Drives the daily ranking dialog. Start hides the animated rank object, shows a bottom banner and
 * calls ShowRanking, which styles the dialog for today or yesterday and asks the item manager for
 * that day's list. The today flag alone picks the day. The day buttons forward to the Ranking
 * component, and SetMyRank writes the player's own place. Closing and the privacy page are gated
 * by IsButtonActive, so they are ignored during network access, a scene fade or an open dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoEraserRanking : MonoBehaviour {

	/// <summary>
	/// Index 0 tints the dialog for today and index 1 for yesterday; ShowRanking reads both, so at
	/// least two entries are needed.
	/// </summary>
	public Color[] DialogColor;
	[SerializeField] Text titleText;//ランキングの文言
	[SerializeField] Text dayText;//日付の文言
	[SerializeField] Text numText;//自分の順位
	[SerializeField] Image imageDialog;//ランキングの背景

	[SerializeField] GameObject yesterdayBt;//昨日のランキングボタン
	[SerializeField] GameObject todayBt;//今日のランキングボタン

	[Header("ランキングリスト")]
	[SerializeField]
	private Ranking_ItemManager mItemManager;

	//アニメーション用
	[SerializeField] GameObject rankObject;

	public Ranking ranking;
	public bool today = true;//今日のランキングか
	// Use this for initialization
	void Start () {
		rankObject.SetActive(false);
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM);
		this.ShowRanking();
	}

	/// <summary>
	/// ランキング終了時の表示の更新
	/// </summary>
	void CloseRanking()
	{
		if ( SingletonCustom<SceneManager>.Instance.CheckNowScene( SceneManager.SCENE_TYPE.GO_ERASER_MODE ) ) {
			AdManager.Instance.ShowNativeAd( true );
		}
		AdManager.Instance.HideNativeAd();
	}

	void Update()
	{
		// The back key runs the same close path as the close button, but only while IsButtonActive
		// allows input.
		if ( Input.GetKeyDown( KeyCode.Escape ) ) {
			//BackKeyが変化判定を満たしたら
			if ( IsButtonActive() ) {

				ClickCloseButton();
			}
		}
	}

	public void ClickCloseButton()
	{
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		ranking.ClickClose();
		if ( SingletonCustom<SceneManager>.Instance.CheckNowScene( SceneManager.SCENE_TYPE.GO_ERASER_MODE ) ) {
			AdManager.Instance.ShowNativeAd( true );
		}
	}

	/// <summary>
	/// ボタン: 今日のランキング
	/// </summary>
	public void ClickToDayDaily()
	{
		ranking.ClickToDayDaily();

	}


	/// <summary>
	/// ボタン: 昨日のランキング
	/// </summary>
	public void ClickYesterdayDaily()
	{
		ranking.ClickYesterdayDaily();
	}

	/// <summary>
	/// プライバシーポリシー
	/// </summary>
	public void ClickPrivacyPolicyButton()
	{
		if ( IsButtonActive() == false ) {
			return;
		}
		// Start hides rankObject, so this returns early until something shows it again.
		if ( rankObject.activeSelf == false ) {
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		Application.OpenURL( "https://mb.api.cloud.nifty.com/2013-09-01/applications/YOUR_APPLICATION_ID/publicFiles/agreement_all.html" );
	}

	/// <summary>
	/// 今日のランキング、昨日のランキングを表示する
	/// </summary>
	public void ShowRanking()
	{

		// The date comes from the network clock, not the device; for yesterday one day is
		// subtracted, so a clock reading of the 1st shows the last day of the previous month.
		System.DateTime cToday = SingletonCustom<NiftyNetwork>.Instance.GetClock();

		if ( today == true ) {
			//ランキングの背景を今日の色に
			imageDialog.color = DialogColor[0];
			titleText.text = "今日のランキング";
			// Only the button for the other day is visible, which lets the player switch between
			// the two lists.
			yesterdayBt.SetActive( true );
			todayBt.SetActive( false );
		}
		else {
			cToday = cToday.AddDays( -1 );
			//ランキングの背景を昨日の色に
			imageDialog.color = DialogColor[1];
			titleText.text = "昨日のランキング";
			yesterdayBt.SetActive( false );
			todayBt.SetActive( true );
		}

		dayText.text = cToday.ToString( "yyyy年M月d日" );

		// The same flag tells the item manager which day's list to request.
		mItemManager.RequestGetRank( today );
	}

	/// <summary>
	/// 自分の順位
	/// </summary>
	public void SetMyRank( int _num )
	{
		// -1 marks a player with no place, shown as out of ranking instead of a number.
		if ( _num == -1 ) {
			numText.text = "あなたの順位：ランク外";
			_num = 1;
		}
		else {
			numText.text = "あなたの順位：" + _num + "位";
		}
	}

	private bool IsButtonActive()
	{
		if ( SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() ||
			SingletonCustom<SceneManager>.Instance.GetFadeFlg() ||
			SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() ) {
			return false;
		}
		return true;
	}

}
