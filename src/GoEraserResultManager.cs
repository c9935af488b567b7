/*
 * Builds the result screen after a run. Start checks whether both erasers reached the goal (IsGoal
 * for players 0 and 1). On a clear it shows the time, awards points for a new record and starts
 * the cracker effects; otherwise it shows the failed sprite, whose scale-in is animated by iTween
 * and whose fade-in is done by Update on the same 0.6 second delay. The native ad is shown on
 * entry and hidden on disable, while buttons open dialogs, share, or change scene. Every button
 * except the ranking callback returns early while a scene fade is running, so a second tap cannot
 * start another transition.
 */
using UnityEngine;
using System.Collections;

public class GoEraserResultManager : MonoBehaviour {
	private const string PREF_OPEN_CLEAR_REWARD = "PREF_OPEN_CLEAR_REWARD";

	[SerializeField]
	[Header( "クリア画像" )]
	private tk2dSprite clearSprite;

	[Header( "失敗画像エフェクト" )]
	[SerializeField]
	private ParticleSystem failedMarkEffect;

	[SerializeField]
	[Header( "クリア画像表示アンカー" )]
	private Transform[] clearSpriteAnchor;

	[SerializeField]
	[Header( "現在のタイムオブジェクト" )]
	private GameObject nowTimeObject;

	[Header( "現在のタイムテキスト" )]
	[SerializeField]
	private TextMesh nowTimeText;

	[Header( "最高タイムオブジェクト" )]
	[SerializeField]
	private GameObject bestTimeObject;

	[SerializeField]
	[Header( "最高タイムテキスト" )]
	private TextMesh bestTimeText;

	[Header( "獲得ポイントテキスト" )]
	[SerializeField]
	private TextMesh getPointText;

	[SerializeField]
	[Header( "獲得ポイントオブジェクト" )]
	private GameObject getPointObj;

	[SerializeField]
	[Header( "ポイントゲットボタン" )]
	private GameObject[] pointGetButton;

	[Header( "クラッカーエフェクト" )]
	[SerializeField]
	private ParticleSystem crackerEffect;

	[Header( "紙吹雪エフェクト" )]
	[SerializeField]
	private ParticleSystem confettiEffect;

	[SerializeField]
	[Header( "新記録テキスト" )]
	private TextMesh newRecordText;

	[Header( "ボタンアンカー" )]
	[SerializeField]
	private Transform buttonAnchor;

	/// <summary>
	/// Seconds since the failed result appeared; Update uses it to time the fade-in of the failed
	/// sprite.
	/// </summary>
	private float failedTime = 0;

	[SerializeField]
	private Ranking ranking = null;

	// Use this for initialization
	void Start()
	{
		bestTimeText.text = SingletonCustom<NiftyNetwork>.Instance.GetBestScore();
		bestTimeObject.SetActive( true );

		// A clear needs both players at the goal; if either is missing, the failed branch runs,
		// matching the test in Update.
		if ( SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal( 0 ) &&
			SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal( 1 ) ) {
			nowTimeText.text = SingletonCustom<GoEraserPlayerManager>.Instance.GetNowTime();
			nowTimeObject.SetActive( true );

			clearSprite.SetSprite( "result_clear" );
			clearSprite.scale = new Vector3( 0.45f, 0.45f, 1.0f );
			clearSprite.transform.localPosition = clearSpriteAnchor[0].localPosition;

			// Points are granted only on a new record: 300 is written to the saved eraser points,
			// and the label shows 0P otherwise.
			if ( Scene_GoEraser.isNewRecord ) {
				getPointText.text = "300P";
				GameSaveData.AddEraserPoint( 300 );
			}
			else {
				getPointText.text = "0P";
			}
			getPointObj.SetActive( true );

			bestTimeObject.transform.SetLocalPositionY( 237 );

			// The crackers start half a second after the screen opens.
			StartCoroutine( _PlayCrackerEffect( 0.5f ) );

			newRecordText.gameObject.SetActive( Scene_GoEraser.isNewRecord );
			buttonAnchor.transform.SetLocalPositionY( 73 );	// ポイントを獲得したらY座標をinspectorの位置に戻す

			AdManager.Instance.ShowReviewDialog();
		}
		else {
			//時間の表示を消す
			nowTimeObject.SetActive( false );
			getPointObj.SetActive( false );
			clearSprite.SetSprite( "result_failed" );
			clearSprite.scale = new Vector3( 1.2f, 1.2f, 1.0f );
			clearSprite.transform.localPosition = clearSpriteAnchor[1].localPosition;

			bestTimeObject.transform.SetLocalPositionY( 142 );
			// 縮小アニメーション
			clearSprite.color = new Color( 1, 1, 1, 0 );
			// ScaleFrom animates from three times the size back to the 1.2 scale set above, over
			// 0.5 seconds after a 0.6 second delay.
			iTween.ScaleFrom( clearSprite.gameObject, iTween.Hash( iTween.PARAM_LIST.X, 3f, iTween.PARAM_LIST.Y, 3f, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInQuart, iTween.PARAM_LIST.DELAY, 0.6f ) );
			failedMarkEffect.gameObject.SetActive( true );
			newRecordText.gameObject.SetActive( false );
			buttonAnchor.transform.SetLocalPositionY( 38 );	// ポイントを獲得できなかったらY座標をinspectorの位置に戻す
		}


		AdManager.Instance.ShowNativeAd( true );
	}

	// Update is called once per frame
	void Update()
	{
		// Runs only on a failed result, so a cleared sprite is never faded.
		if ( SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal( 0 ) == false ||
			SingletonCustom<GoEraserPlayerManager>.Instance.IsGoal( 1 ) == false ) {
			failedTime += Time.deltaTime;
			// Alpha grows linearly over 0.25 seconds after the 0.6 second delay, e.g. failedTime
			// 0.725 gives (0.725 - 0.6) / 0.25 = 0.5, and values past 0.85 are clamped to 1.
			if ( failedTime < 0.6f ) { return; }
			Color failSpr = clearSprite.color;
			// Once alpha reaches 1 the sprite is left alone, so later frames do nothing.
			if ( failSpr.a < 1.0f ) {
				clearSprite.color = new Color( 1, 1, 1, ( failedTime - 0.6f ) / 0.25f );
				if ( clearSprite.color.a > 1.0f ) {
					clearSprite.color = new Color( 1, 1, 1, 1.0f );
				}
			}
		}
	}

	void OnDisable()
	{
		// Hides the native ad shown in Start when the screen goes away and cancels any pending
		// Invoke calls.
		AdManager.Instance.HideNativeAd( true );
		CancelInvoke();
	}

	private void ShowClearRewardDialog()
	{
	}

	IEnumerator _PlayCrackerEffect( float _waitTime )
	{
		yield return new WaitForSeconds( _waitTime );
		crackerEffect.Play();
		confettiEffect.Play();
		// Two cracker sounds start 0 and 0.25 seconds after the effects, i.e. 0.5 and 0.75 seconds
		// after the screen opens.
		for ( int i = 0; i < 2; i++ ) {
			StartCoroutine( _PlayCrackerSE( i * 0.25f ) );
		}
	}

	IEnumerator _PlayCrackerSE( float _waitTime )
	{
		yield return new WaitForSeconds( _waitTime );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.CRACKER );
	}

	public void ClickTitleButton()
	{
		if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) {
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT );
	}

	static private NiftyNetwork.CallBackData amr;     //CallPlayChallengeのデータ

	public void ClickRetryButton()
	{
		if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) {
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		// The ad is hidden while the request runs; the failure path shows it again because the
		// scene does not change.
		AdManager.Instance.HideNativeAd( true );
		SingletonCustom<NiftyNetwork>.Instance.CallPlayChallenge( new NiftyNetwork.CallBackData(( NiftyNetwork.ReturnData _data ) => {
			if ( _data.result == NiftyNetwork.RESULT.FALSE ) {
				Debug.Log( "通信失敗" );
				SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog( "通信に失敗しました" );
				AdManager.Instance.ShowNativeAd( true );
				return;
			}
			Debug.Log( "通信成功" );
			//一度ゲットしたステージを保存しておき、リトライ時にチャレンジするステージ一覧をサーバーから受け取り、適応させる
			GameSaveData.SetGoEraserStageData( _data.challengeStage.stageData );
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SCENE_TYPE.GO_ERASER_MODE, LoadingManager.FADE_TYPE.OUT );
		} ) );
	}

	public void ClickGoEraserRankingButton()
	{
		if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) {
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );

		// The native ad is hidden while the ranking is shown over the result.
		ranking.Show(0);

		AdManager.Instance.HideNativeAd( true );
	}
	public void ClickPointGetButton()
	{
		if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) {
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
		SingletonCustom<PointGetManager>.Instance.OpenDialog();
		// The registered callback shows the native ad again when the point dialog closes, undoing
		// the hide below.
		SingletonCustom<PointGetManager>.Instance.SetCallBackEndProcess( CallBackClosePointGetDialog );
		AdManager.Instance.HideNativeAd( true );
	}

	private void CallBackClosePointGetDialog()
	{
		AdManager.Instance.ShowNativeAd( true );
	}

	public void ClickTwitterButton()
	{
		if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) {
			return;
		}
		// The share text is assembled with platform newlines and passed to the ad manager's share
		// call.
		AdManager.Instance.ShowShareTwitter( "パーティーに特化した消しゴム落とし" + System.Environment.NewLine + "「消しゴムパーティー」をプレイ中！！" + System.Environment.NewLine + System.Environment.NewLine + "アプリURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.eraserparty" );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
	}

	public void ClickLineButton()
	{
		if ( SingletonCustom<SceneManager>.Instance.GetFadeFlg() ) {
			return;
		}
		AdManager.Instance.ShowShareLine( "パーティーに特化した消しゴム落とし" +System.Environment.NewLine+ "「消しゴムパーティー」をプレイ中！！" + System.Environment.NewLine + System.Environment.NewLine + "アプリURL : https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.eraserparty" );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_OK01 );
	}


	public void ClickRewardCloseButton()
	{
	}
}
