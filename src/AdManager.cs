/*
 * Serves as one long-lived hub for the game's ad networks, share actions, video rewards, Tapjoy
 * point collection and the review prompt, so scenes call this object instead of each SDK. Awake
 * runs Init, which keeps the first instance across scene loads and registers and starts each
 * i-mobile spot. Init also preloads two native ads, hooks Tapjoy and AppLovin events and loads an
 * AdMob banner, while any later copy destroys itself; Start then configures AdColony. A video
 * reward plays on the first ready network in the order AppLovin, Unity Ads, AdColony, keeping the
 * caller's callback, and each network's completion event leads back to CompleteVideoAd. Native ad
 * slots fall back to a rotating set of house ads until the i-mobile callback marks them
 * initialised.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;
using GoogleMobileAds.Api;
using System;
using TapjoyUnity;

public class AdManager : MonoBehaviour
{
    #region 変数

    /// <summary>
    /// Set only by the first Init to run; later copies find it non-null and destroy themselves, so
    /// Instance stays null until some AdManager has woken.
    /// </summary>
    static AdManager instance;
    public static AdManager Instance { get { return instance; } }
    bool mMovieAdShowFlg = false;

    enum MOVIE_AD_TYPE
    {
        UNITY_ADS,
        APPLIPROMOTION,

        MAX,
    }
    MOVIE_AD_TYPE mMovieAdShowNo;
    string PREF_NOW_MOVIE_AD_NO = "PREF_NOW_MOVIE_AD_NO";
    int mNowMovieCheckNo;

    //i-mobileIDs
    public string I_MOBILE_PUBLISHER_ID;
    public string I_MOBILE_MEDIA_ID;
    public string I_MOBILE_SPOT_IN_ID_0;
    public string I_MOBILE_SPOT_IN_ID_1;
    public string I_MOBILE_SPOT_BANNER_TOP_ID;
    public string I_MOBILE_SPOT_BANNER_BOTTOM_ID;
    public int I_MOBILE_PERCENTAGE = 25;    //i-mobileでのアイコン広告の報酬付与割合

    //バナー
    int miMobileBannerViewIdTop;
    int miMobileBannerViewIdBottom;

    //i-mobileiconID
    public string I_MOBILE_SPOT_ICON_ID_0;
    public string I_MOBILE_SPOT_ICON_ID_1;
    public string I_MOBILE_SPOT_ICON_ID_2;
    public string I_MOBILE_SPOT_ICON_ID_3;
    /// <summary>
    /// View ids returned by the icon show call, indexed 0–3 like the icon spot ids.
    /// ShowIMobileIcon(int, bool) toggles visibility by these ids, and an entry holds 0 until the
    /// positioning overload has shown an icon in that slot.
    /// </summary>
    int[] miMobileIconViewId = new int[4];
    bool[] mIsiMobileIcon = new bool[4];
    int mIMobileIconSize;
    float mIMobileIconScale;

    //i-motion
    public string I_MOBILE_TEXTPOPUP_ID_0;
    public string I_MOBILE_TEXTPOPUP_ID_1;

    //i-mobileハウス広告用
    public string I_MOBILE_HOUSE_AD_MEDIA_ID;
    public string I_MOBILE_HOUSE_AD_BANNER_ID;
    int iMobileHouseAdBannerViewId;

    //ネイティブ広告
    public string I_MOBILE_NATIVE_WIDE_ID;
    public string I_MOBILE_RESULT_NATIVE_ID;

    //フルスクリーン
    public string I_MOBILE_FULLSCREEN_ID_0;
    public string I_MOBILE_FULLSCREEN_ID_1;

    //アドメディアデータ
    I_MOBILE_NATIVE_DATA miMobileNativeData;
    I_MOBILE_NATIVE_DATA miMobileResultNativeData;
    IMobileNativeAdObject mCurrentNativeAdDataForGameObject;
    System.Action<IMobileNativeAdObject[]> miMobileNativeAdCallBack;
    IMobileNativeAdObject mCurrentResultNativeAdDataForGameObject;
    System.Action<IMobileNativeAdObject[]> miMobileResultNativeAdCallBack;

    //ネイティブ広告自社用
    public NativeAd nativeAd;
    public NativeAd nativeResultAd;

    //ネイティブ広告自社データ
    public Texture2D[] mNativeHouseAd;
    public Texture2D[] mNativeHouseAdEn;
    /// <summary>
    /// Rows line up by house-ad number with IM_NATIVE_HOUSE_AD_DESC, IM_NATIVE_HOUSE_AD_URL and the
    /// two texture arrays; column 0 is read for English and column 1 otherwise.
    /// </summary>
    string[,] IM_NATIVE_HOUSE_AD_TITLE = new string[7, 2]
    {
        { "消しゴム落とし","消しゴム落とし"},
        { "机で将棋","机で将棋"},
        { "机でバスケ","机でバスケ"},
        { "机でテニス","机でテニス"},
        { "机でドッジボール","机でドッジボール" },
        { "毎日おみくじ","毎日おみくじ"},
        { "机で弓道", "机で弓道"},
    };
    string[,] IM_NATIVE_HOUSE_AD_DESC = new string[7, 2]
    {
        { "弾いて！ぶつけて！突き落とせ！ 懐かしの消しゴム落としが人気ゲームアプリで登場！ 敵の消しゴムを机の外へ弾き飛ばせ！",
            "弾いて！ぶつけて！突き落とせ！ 懐かしの消しゴム落としが人気ゲームアプリで登場！ 敵の消しゴムを机の外へ弾き飛ばせ！" },
        { "話題の将棋がスマホアプリになって登場！　お手軽将棋で対戦しよう！目指せ名人！",
            "話題の将棋がスマホアプリになって登場！　お手軽将棋で対戦しよう！目指せ名人！" },
        { "机の上がバスケコートに！かわいいキャラを操作して、スーパーダンクを決めろ！！",
            "机の上がバスケコートに！かわいいキャラを操作して、スーパーダンクを決めろ！！" },
        { "学校の机を使ってテニスをしよう！  ラケットは通常のラケット以外にもハンガーやキーボード！  まったく新しいテニスアプリが新登場！！",
            "学校の机を使ってテニスをしよう！  ラケットは通常のラケット以外にもハンガーやキーボード！  まったく新しいテニスアプリが新登場！！" },
        { "机の上でみんなでドッジボールだ！！ かわいいキャラを操作して、スーパーシュートを決めろ！！ ",
            "机の上でみんなでドッジボールだ！！ かわいいキャラを操作して、スーパーシュートを決めろ！！ "},
        { "おみくじを引いて今日の運勢を見てみよう！",
            "おみくじを引いて今日の運勢を見てみよう！"},
        { "机でシリーズ第10弾は弓道！精神を研ぎ澄まし、正確に的を射抜こう！",
            "机でシリーズ第10弾は弓道！精神を研ぎ澄まし、正確に的を射抜こう！"},
    };
    /// <summary>
    /// Indexed by the house-ad rotation cursor and by AppURL, whose URL_NUM values name particular
    /// rows, so reordering rows here also changes what those URL_NUM values select.
    /// </summary>
    string[] IM_NATIVE_HOUSE_AD_URL = new string[]
    {
        "market://details?id=jp.co.dravito.lormerio.droperaser&hl=ja",
        "market://details?id=jp.co.dravito.lormerio.shogiondesk&hl=ja",
        "market://details?id=jp.co.dravito.lormerio.basketballondesk&hl=ja",
        "market://details?id=jp.co.dravito.lormerio.tennisondesk&hl=ja",
        "market://details?id=jp.co.dravito.lormerio.dodgeballondesk&hl=ja",
        "market://details?id=jp.com.lormerio.omikuji&hl=ja",
        "market://details?id=jp.co.dravito.lormerio.kyudoondesk&hl=ja",
    };
    /// <summary>
    /// Rotation cursor shared by both native slots; SettingsAdHouseData reads it and then advances
    /// it, wrapping at the length of mNativeHouseAdEn.
    /// </summary>
    int imNativeHouseAdNo;

    //アドモブバナー
    BannerView adMobBannerView;
    public string APP_VERSION = "1.0.0";
    public string ADCOLONY_APP_ID = string.Empty;
    public string ADCOLONY_ZONE_ID = string.Empty;


    public string FDP_UNIT_ID_ANDROID;
    public string FDP_UNIT_ID_IOS;

    //FelloAdの宣言
    FelloAd mFelloAd;

    //UnityAdsの宣言
    public string UNITY_ADS_ID;
    public bool UNITY_ADS_TEST = false;
    bool mUnityAdsRedyFlg = false;

    //ビードマージンバナー
    public string BEAD_ID;

    //AdColony
    bool mAdColonyReadyFlg = false;

    //AppLovin
    AppLovin myApplovin;

    //ScreenSize
    static float mGameScreenWidth;
    static float mGameScreenHeight;

    //アイコン
    IMobileIconParams mIconParams = new IMobileIconParams();
    /// <summary>
    /// True while an icon view is live in that slot; StopIMobileIcon and the positioning overload
    /// read it to decide whether a stop call is needed first.
    /// </summary>
    bool[] mIsImIcon = new bool[4];

    //ダイアログ
    public GameObject mDialogObj;
    public GameObject mDialogBack;

    bool isNoPointVideoAd;
    /// <summary>
    /// Saved by PlayVideoAd and run by CompleteVideoAd when a network reports completion; a later
    /// PlayVideoAd replaces it, so only the most recent caller's callback runs.
    /// </summary>
    Action callBackCompleteVideoAd;

    bool mTopBannerInitFlg = false;
    bool mBottomBannerInitFlg = false;

    /// <summary>
    /// Set true by the Tapjoy connect-success handler; GetRewardPoint and the balance handler
    /// return early until then.
    /// </summary>
    bool mTaojoyConnectSuccess;
    public delegate void TapjoyCallMethod(int _point);
    /// <summary>
    /// Receives the balance once; it is cleared right after the call so a repeated balance response
    /// cannot pay out twice.
    /// </summary>
    TapjoyCallMethod mTapjoyCallMethod;

    /// <summary>
    /// True from the moment a balance is handed out until HandleSpendCurrencyResponse reports the
    /// spend; GetRewardPoint starts no new request while it is set.
    /// </summary>
    bool mTaojoyRewardPointRequestWait;

    public enum BANNER_POS
    {
        TOP,
        BOTTOM,

        MAX,
    }
    public enum URL_NUM { DROP = 0, DODGEBALL = 4, KYUDO = 6, }   //AppURLの番号(IM_NATIVE_HOUSE_AD_URLの並び)
    public enum IMOBILE_PLACEMENT_INDEX { ENG_AREA_BANNER, OVER_ADOVERTISING, MAX, }   //アイコン広告の枠

    /// <summary>
    /// UI targets that one native ad slot fills. The class keeps two copies, one for the normal
    /// slot and one for the result slot, written by SetNativeAdInfo and by the matching SDK
    /// callback; isInit turns true once that callback has delivered an ad.
    /// </summary>
    public struct I_MOBILE_NATIVE_DATA
    {
        public Text mAdTitle;         //広告タイトル
        public Text mAdDescription;   //広告詳細
        public Text mAdSponcered;     //広告主
        public RawImage mAdImage;     //広告イメージ
        public GameObject[] mTouchArea;   //アプリを起動させるタッチエリア
        public GameObject mAdObj;         //広告オブジェクト
        public bool isInit;
    }

    public enum I_MOBILE_NATIVE_DATA_LOAD_TYPE
    {
        NONE = 0,       //-00-なにもない時
        AD_REQUEST,     //-01-リクエスト中
        SUCCESS,        //-02-成功
        FAILED,         //-03-失敗
        AUTO_REFRESH,   //-04-自動更新
        HIDE,           //-05-非表示
    }
    #endregion


    /// <summary>
    /// No bounds check: _no must be 0–6, the row count of IM_NATIVE_HOUSE_AD_URL, or the array
    /// access throws.
    /// </summary>
    public string AppURL(int _no)
    {
        return IM_NATIVE_HOUSE_AD_URL[_no];
    }
	
    /// <summary>
    /// Both sizes start at 0 and should be set before ShowIMobileIcon; with width 0 the icon sizing
    /// always takes its height-based branch and the SDK receives a zero-sized frame.
    /// </summary>
    public static void SetGameScreenWidth(float _width)
    {
        mGameScreenWidth = _width;
    }

    public static float GetGameScreenWidth()
    {

        return mGameScreenWidth;
    }

    public static void SetGameScreenHeight(float _height)
    {
        mGameScreenHeight = _height;
    }

    public static float GetGameScreenHeight()
    {
        return mGameScreenHeight;
    }
    #region 初期化

    void Awake()
    {
        //初期化
        Init();
    }

    /// <summary>
    /// Runs from Awake. Only the instance that claims the static slot does the setup, so each SDK
    /// registration, listener hookup and preload below happens once, for the surviving object.
    /// </summary>
    void Init()
    {
        //登録時に一個インスタンスがあったら、すでにこのクラスが生成されていたら
        if (null == instance)
        {
            //生成したこのクラスのことをかりにinstanceに記憶させておく。
            instance = this;

            //Scene移動してもこのスクリプトが生きているようにする。
            DontDestroyOnLoad(this.gameObject);

            mTopBannerInitFlg = false;
            mBottomBannerInitFlg = false;

            // Each i-mobile spot is registered with the publisher and media ids and then started;
            // the show calls elsewhere in this class expect their spot to have gone through both
            // steps here.
            IMobileSdkAdsUnityPlugin.register(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_IN_ID_0);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_IN_ID_0);

            IMobileSdkAdsUnityPlugin.register(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_IN_ID_1);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_IN_ID_1);


            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_BANNER_TOP_ID);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_BANNER_TOP_ID);
            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_BANNER_BOTTOM_ID);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_BANNER_BOTTOM_ID);

            IMobileSdkAdsUnityPlugin.registerFullScreen(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_TEXTPOPUP_ID_0);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_TEXTPOPUP_ID_0);

            IMobileSdkAdsUnityPlugin.registerFullScreen(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_TEXTPOPUP_ID_1);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_TEXTPOPUP_ID_1);

            //アイハウス広告バナー
            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_HOUSE_AD_MEDIA_ID, I_MOBILE_HOUSE_AD_BANNER_ID);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_HOUSE_AD_BANNER_ID);

            //リスナー
            IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);

            //ネイティブ広告ワイド
            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_NATIVE_WIDE_ID);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_NATIVE_WIDE_ID);
            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_RESULT_NATIVE_ID);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_RESULT_NATIVE_ID);

            IMobileSdkAdsUnityPlugin.registerFullScreen(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_FULLSCREEN_ID_0);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_FULLSCREEN_ID_0);
            IMobileSdkAdsUnityPlugin.registerFullScreen(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_FULLSCREEN_ID_1);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_FULLSCREEN_ID_1);

            // 広告の表示 (wrapContent)
            miMobileBannerViewIdTop = IMobileSdkAdsUnityPlugin.show(I_MOBILE_SPOT_BANNER_TOP_ID, IMobileSdkAdsUnityPlugin.AdType.AdTypeInline, IMobileSdkAdsUnityPlugin.AdAlignPosition.AdAlignPositionCenter, IMobileSdkAdsUnityPlugin.AdValignPosition.AdValignPositionBottom, true);
            IMobileSdkAdsUnityPlugin.setVisibility(miMobileBannerViewIdTop, false);

            //アイハウス広告
            iMobileHouseAdBannerViewId = IMobileSdkAdsUnityPlugin.show(I_MOBILE_HOUSE_AD_BANNER_ID, IMobileSdkAdsUnityPlugin.AdType.AdTypeInline, IMobileSdkAdsUnityPlugin.AdAlignPosition.AdAlignPositionCenter, IMobileSdkAdsUnityPlugin.AdValignPosition.AdValignPositionBottom, true);
            IMobileSdkAdsUnityPlugin.setVisibility(iMobileHouseAdBannerViewId, false);

            //LIKE a JOIN
            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_ICON_ID_0);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_ICON_ID_0);
            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_ICON_ID_1);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_ICON_ID_1);
            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_ICON_ID_2);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_ICON_ID_2);
            IMobileSdkAdsUnityPlugin.registerInline(I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_ICON_ID_3);
            IMobileSdkAdsUnityPlugin.start(I_MOBILE_SPOT_ICON_ID_3);

            // FelloAd を設定
            mFelloAd = GetComponentInChildren<FelloAd>();
            mFelloAd.SetAdEnabled(true);
            mFelloAd.SetNotificationsEnabled(true);

            //バナー広告の初期化を行う
            UnityBeadSDK beaddemo = new UnityBeadSDK();
            beaddemo.initializeBead480AD(BEAD_ID);

            //UnityAds
            if (Advertisement.isSupported)
            {
                Advertisement.allowPrecache = true;
                Advertisement.Initialize(UNITY_ADS_ID, UNITY_ADS_TEST);
            }
            else
            {
                Debug.Log("UnityAds Platform not supported");
            }

            // One ad per request is enough because both callbacks read only adArray[0].
            IMobileNativeAdParams param = new IMobileNativeAdParams();
            param.requestAdCount = 1;
            //画像を同時取得(ワンストップ画像取得)
            param.nativeImageGetFlag = true;


            // The house-ad components are set up before any native request goes out, because
            // ShowNativeAd can fall back to them at any time before the callbacks arrive.
            nativeAd.InitNativeAd();
            nativeResultAd.InitNativeAd();

            // Fills the normal native slot from the first returned ad. Title and description go in
            // as "title：description" to whichever Text targets are set, null targets are skipped,
            // and each touch area is bound as a click target. isInit is set even when no targets
            // were assigned yet, and from then on ShowNativeAd stops loading house ad data for
            // this slot.
            miMobileNativeAdCallBack = delegate (IMobileNativeAdObject[] adArray)
            {
                Debug.Log("ネイティブ広告コールバック");
                IMobileNativeAdObject value = adArray[0];

                //広告として表示する情報を設定
                if (miMobileNativeData.mAdTitle != null)
                {
                    miMobileNativeData.mAdTitle.text = value.AdTitle + "：" + value.AdDescription;
                }
                if (miMobileNativeData.mAdDescription != null)
                {
                    miMobileNativeData.mAdDescription.text = value.AdTitle + "：" + value.AdDescription;
                }
                if (miMobileNativeData.mAdSponcered != null)
                {
                    miMobileNativeData.mAdSponcered.text = value.AdSponserd;
                }
                if (miMobileNativeData.mAdImage != null)
                {
                    miMobileNativeData.mAdImage.texture = value.AdImage;
                }
                mCurrentNativeAdDataForGameObject = value;
                //クリック時の反応
                for (var i = 0; miMobileNativeData.mTouchArea != null && i < miMobileNativeData.mTouchArea.Length; i++)
                {
                    mCurrentNativeAdDataForGameObject.setClickListener(miMobileNativeData.mTouchArea[i]);
                }

                miMobileNativeData.isInit = true;
            };

            // Same steps as the callback above, but writing into the result-screen slot and its
            // own isInit flag.
            miMobileResultNativeAdCallBack = delegate (IMobileNativeAdObject[] adArray)
            {
                Debug.Log("ネイティブ広告コールバック");
                IMobileNativeAdObject value = adArray[0];

                //広告として表示する情報を設定
                if (miMobileResultNativeData.mAdTitle != null)
                {
                    miMobileResultNativeData.mAdTitle.text = value.AdTitle + "：" + value.AdDescription;
                }
                if (miMobileResultNativeData.mAdDescription != null)
                {
                    miMobileResultNativeData.mAdDescription.text = value.AdTitle + "：" + value.AdDescription;
                }
                if (miMobileResultNativeData.mAdSponcered != null)
                {
                    miMobileResultNativeData.mAdSponcered.text = value.AdSponserd;
                }
                if (miMobileResultNativeData.mAdImage != null)
                {
                    miMobileResultNativeData.mAdImage.texture = value.AdImage;
                }
                mCurrentResultNativeAdDataForGameObject = value;
                //クリック時の反応
                for (var i = 0; miMobileResultNativeData.mTouchArea != null && i < miMobileResultNativeData.mTouchArea.Length; i++)
                {
                    mCurrentResultNativeAdDataForGameObject.setClickListener(miMobileResultNativeData.mTouchArea[i]);
                }

                miMobileResultNativeData.isInit = true;
            };

            // The requests go out only after both callbacks exist; each callback writes into
            // whatever targets SetNativeAdInfo has stored by the time the ad arrives.
            IMobileSdkAdsUnityPlugin.getNativeAdData(I_MOBILE_NATIVE_WIDE_ID, param, miMobileNativeAdCallBack);
            IMobileSdkAdsUnityPlugin.getNativeAdData(I_MOBILE_RESULT_NATIVE_ID, param, miMobileResultNativeAdCallBack);

            //TapJoy
            Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
            Tapjoy.OnConnectFailure += HandleOnConnectFailure;

            Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
            Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
            Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
            Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;

            //AppLoving
            AppLovin.InitializeSdk();
            AppLovin.SetUnityAdListener(gameObject.name);
            AppLovin.LoadRewardedInterstitial();

            //Admobの初期化
            AdMobRequestBanner();
        }
        //既にクラスが生成されていたら
        else if (instance != this)
        {
            //Scene移動したら破棄するようにする。
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// AdColony is configured here rather than in Init, and the same three steps are repeated in
    /// OnAdAvailabilityChange whenever the zone is reported unavailable.
    /// </summary>
    void Start()
    {
        AdColony.Configure(APP_VERSION, ADCOLONY_APP_ID, new string[] { ADCOLONY_ZONE_ID });
        AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
        AdColony.OnV4VCResult = UpdateCurrencyText;
    }
    #endregion

    #region i-mobileメソッド

    public void iMobileSetPercentage(int _percentage)
    {
        I_MOBILE_PERCENTAGE = _percentage;
    }

    //i-mobileSpotインの表示
    public void ShowiMobileSpotIn(int _no = 0)
    {
        // Shows one of the two full-screen spots. Any number other than 1 falls back to spot 0,
        // e.g. 5 shows the same ad as 0, and there is no connectivity check here; ShowInterstitial
        // adds one.
        switch(_no)
        {
            case 0:
                IMobileSdkAdsUnityPlugin.show(I_MOBILE_FULLSCREEN_ID_0);
                break;

            case 1:
                IMobileSdkAdsUnityPlugin.show(I_MOBILE_FULLSCREEN_ID_1);
                break;

            default:
                IMobileSdkAdsUnityPlugin.show(I_MOBILE_FULLSCREEN_ID_0);
                break;
        }

    }

    //i-mobileのUnityバナー表示
    public void ShowiMobileBanner(BANNER_POS _pos, bool _flg = true)
    {
        // Only changes visibility by stored view id and never creates a view; ShowBanner is the
        // entry point that sends the bottom slot to AdMob instead.
        if (_pos == BANNER_POS.TOP)
        {
            IMobileSdkAdsUnityPlugin.setVisibility(miMobileBannerViewIdTop, _flg);
        }
        else if (_pos == BANNER_POS.BOTTOM)
        {
            IMobileSdkAdsUnityPlugin.setVisibility(miMobileBannerViewIdBottom, _flg);
        }
    }

    public void ShowiMobileSpotWall()
    {
    }

    //i-motionテキストポップ広告表示
    public void ShowiMobileTextPopUp(int _no = 0)
    {
        //インターネットが使えるとき
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            //テキストポップ広告を表示する

            switch (_no)
            {
                // Numbers other than 0 and 1 show popup 0, and nothing is shown at all while the
                // device is offline.
                case 0:
                    IMobileSdkAdsUnityPlugin.show(I_MOBILE_TEXTPOPUP_ID_0);
                    break;

                case 1:
                    IMobileSdkAdsUnityPlugin.show(I_MOBILE_TEXTPOPUP_ID_1);
                    break;

                default:
                    IMobileSdkAdsUnityPlugin.show(I_MOBILE_TEXTPOPUP_ID_0);
                    break;
            }
        }
    }

    /// <summary>
    /// Toggles an existing icon view by its stored id; _no must be 0–3 because the arrays have four
    /// entries. The flag is updated only when online, so an offline call leaves both the view and
    /// the flag unchanged.
    /// </summary>
    public void ShowIMobileIcon(int _no,bool _flg)
    {
        //インターネットが使えるとき
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            switch (_no)
            {
                case 0:
                case 1:
                    IMobileSdkAdsUnityPlugin.setVisibility(miMobileIconViewId[_no], _flg);
                    break;

                case 2:
                case 3:
                    IMobileSdkAdsUnityPlugin.setVisibility(miMobileIconViewId[_no], _flg);
                    break;
            }

            //Unity側でもフラグの管理を行う
            mIsImIcon[_no] = _flg;
        }
    }

    /// <summary>
    /// Stops the icon spot only when mIsImIcon marks it live, then clears the flag so a second stop
    /// call does nothing; _no must be 0–3.
    /// </summary>
    public void StopIMobileIcon(int _no)
    {
        if (mIsImIcon[_no])
        {
            switch (_no)
            {
                case 0:
                    IMobileSdkAdsUnityPlugin.stop(I_MOBILE_SPOT_ICON_ID_0);
                    break;

                case 1:
                    IMobileSdkAdsUnityPlugin.stop(I_MOBILE_SPOT_ICON_ID_1);
                    break;

                case 2:
                    IMobileSdkAdsUnityPlugin.stop(I_MOBILE_SPOT_ICON_ID_2);
                    break;

                case 3:
                    IMobileSdkAdsUnityPlugin.stop(I_MOBILE_SPOT_ICON_ID_3);
                    break;
            }

            //Unity側でもフラグの管理を行う
            mIsImIcon[_no] = false;
        }
    }


    /// <summary>
    /// Places an icon strip at (_x, _y) inside a frame the size of the stored game screen,
    /// replacing any icon already live in that slot. _num is the icon count and _size a base size
    /// scaled to the device below.
    /// </summary>
    public void ShowIMobileIcon(int _no,float _x,float _y, int _num=1, int _size = 55)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            //表示するアイコン数(1~3まで)
            mIconParams.iconNumber = _num;

            // When the device is wider than the game width, size = _size × device height in
            // density units / 640. A 1920 px height at density 3 gives 640, so 55 stays 55; at
            // density 2 it gives 960 and 55 × 960 / 640 = 82.5 truncates to 82.
            if (Screen.width > GetGameScreenWidth())
            {
                mIconParams.iconSize = (int)((_size * getDensitySize(Screen.height)) / 640f);
            }
            else
            {
                // Otherwise the device width is measured against 360: 1080 px at density 3 gives
                // 360, so a size of 55 stays 55.
                mIconParams.iconSize = (int)((_size * getDensitySize(Screen.width)) / 360f);
            }

            Debug.Log("GameScreen: x = "+GetGameScreenWidth()+" : y = "+GetGameScreenHeight());
            Debug.Log("IconSize = " + mIconParams.iconSize);

            mIconParams.iconTitleEnable = false;
            mIconParams.iconTitleShadowEnable = false;

            switch(_no)
            {
                case 0:
                    // A live icon in this slot is stopped and hidden before its view id is
                    // overwritten by the new show call, so the old view does not stay visible.
                    if (mIsImIcon[_no])
                    {
                        IMobileSdkAdsUnityPlugin.stop(I_MOBILE_SPOT_ICON_ID_0);
                        IMobileSdkAdsUnityPlugin.setVisibility(miMobileIconViewId[_no], false);
                    }
                    miMobileIconViewId[_no] = IMobileSdkAdsUnityPlugin.show(I_MOBILE_SPOT_ICON_ID_0, IMobileSdkAdsUnityPlugin.AdType.AdTypeIcon, _x, _y, GetGameScreenWidth(), GetGameScreenHeight(), mIconParams);
                    break;

                case 1:
                    if (mIsImIcon[_no])
                    {
                        IMobileSdkAdsUnityPlugin.stop(I_MOBILE_SPOT_ICON_ID_1);
                        IMobileSdkAdsUnityPlugin.setVisibility(miMobileIconViewId[_no], false);
                    }
                    miMobileIconViewId[_no] = IMobileSdkAdsUnityPlugin.show(I_MOBILE_SPOT_ICON_ID_1, IMobileSdkAdsUnityPlugin.AdType.AdTypeIcon, _x, _y, GetGameScreenWidth(), GetGameScreenHeight(), mIconParams);
                    break;

                case 2:
                    if (mIsImIcon[_no])
                    {
                        IMobileSdkAdsUnityPlugin.stop(I_MOBILE_SPOT_ICON_ID_2);
                        IMobileSdkAdsUnityPlugin.setVisibility(miMobileIconViewId[_no], false);
                    }
                    miMobileIconViewId[_no] = IMobileSdkAdsUnityPlugin.show(I_MOBILE_SPOT_ICON_ID_2, IMobileSdkAdsUnityPlugin.AdType.AdTypeIcon, _x, _y, GetGameScreenWidth(), GetGameScreenHeight(), mIconParams);
                    break;
                case 3:
                    if (mIsImIcon[_no])
                    {
                        IMobileSdkAdsUnityPlugin.stop(I_MOBILE_SPOT_ICON_ID_3);
                        IMobileSdkAdsUnityPlugin.setVisibility(miMobileIconViewId[_no], false);
                    }
                    miMobileIconViewId[_no] = IMobileSdkAdsUnityPlugin.show(I_MOBILE_SPOT_ICON_ID_3, IMobileSdkAdsUnityPlugin.AdType.AdTypeIcon, _x, _y, GetGameScreenWidth(), GetGameScreenHeight(), mIconParams);
                    break;
            }

            // The slot is marked live right after show returns; later calls to this overload,
            // StopIMobileIcon and the visibility toggle rely on this flag.
            mIsImIcon[_no] = true;
        }
    }

    public void ShowiMobileNativeAd(Text _adTitle, RawImage _adImage, GameObject[] _touchArea, GameObject _adObj, bool _loadFlg, bool _isResult = false)
    {
    }

    /// <summary>
    /// These spot event handlers take the string the SDK passes and only log it; none of them
    /// changes state.
    /// </summary>
    void imobileSdkAdsSpotDidReady(string value)
    {
        Debug.Log("imobileSdkAdsSpotDidReady:" + value);
    }

    void imobileSdkAdsSpotDidFail(string value)
    {
        Debug.Log("imobileSdkAdsSpotDidFail:" + value);
    }
    void imobileSdkAdsSpotDidShow(string value)
    {
        Debug.Log("imobileSdkAdsSpotDidShow:" + value);
    }
    void imobileSdkAdsSpotDidClick(string value)
    {
        Debug.Log("imobileSdkAdsSpotDidClick:" + value);
    }

    void imobileSdkAdsSpotDidClose(string value)
    {
        Debug.Log("imobileSdkAdsSpotDidClose:" + value);
    }

    /// <summary>
    /// Stores the UI targets for one slot; call it before that slot's native callback fires, since
    /// the callback fills only targets present at that moment. Only title, image, touch areas and
    /// the ad object are set here, so the description and sponsor targets stay null and the
    /// callbacks skip them.
    /// </summary>
    public void SetNativeAdInfo(Text _adTitle, RawImage _adImage, GameObject[] _touchArea, GameObject _adObj, bool _isResult = false)
    {
        if (!_isResult)
        {
            //広告情報の設定
            miMobileNativeData.mAdTitle = _adTitle;
            miMobileNativeData.mAdImage = _adImage;
            miMobileNativeData.mTouchArea = _touchArea;
            miMobileNativeData.mAdObj = _adObj;
        }
        else
        {
            //広告情報の設定
            miMobileResultNativeData.mAdTitle = _adTitle;
            miMobileResultNativeData.mAdImage = _adImage;
            miMobileResultNativeData.mTouchArea = _touchArea;
            miMobileResultNativeData.mAdObj = _adObj;
        }
    }

    /// <summary>
    /// Until the slot's callback has set isInit, the next house ad is loaded into the component
    /// before it is shown; after that the component is shown as it is. Showing the normal slot also
    /// hides the bottom banner, which HideNativeAd brings back.
    /// </summary>
    public void ShowNativeAd(bool _isResult = false)
    {
        if (!_isResult)
        {
            if (!miMobileNativeData.isInit)
            {
                this.SettingsAdHouseData(nativeAd, _isResult);
            }

            nativeAd.ShowNativeAd();
            Instance.ShowBanner(BANNER_POS.BOTTOM, false);
        }
        else
        {
            if (!miMobileResultNativeData.isInit)
            {
                this.SettingsAdHouseData(nativeResultAd, _isResult);
            }

            nativeResultAd.ShowNativeAd();
        }
    }

    /// <summary>
    /// Uses column 0 and the English textures for English, column 1 and the other textures
    /// otherwise, then advances the cursor. Both slots share the cursor, so alternating calls show
    /// consecutive entries; with 7 textures, cursor 6 loads the last entry and wraps to 0.
    /// </summary>
    void SettingsAdHouseData(NativeAd _nativeAd, bool _result)
    {
        if (Define.IsEnglishLanguage())
        {
            Debug.Log("ネイティブ広告設定");
            _nativeAd.SetHouseAdData(IM_NATIVE_HOUSE_AD_TITLE[imNativeHouseAdNo, 0], IM_NATIVE_HOUSE_AD_DESC[imNativeHouseAdNo, 0], mNativeHouseAdEn[imNativeHouseAdNo], IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);

        }
        else
        {
            Debug.Log("ネイティブ広告設定");
            _nativeAd.SetHouseAdData(IM_NATIVE_HOUSE_AD_TITLE[imNativeHouseAdNo, 1], IM_NATIVE_HOUSE_AD_DESC[imNativeHouseAdNo, 1], mNativeHouseAd[imNativeHouseAdNo], IM_NATIVE_HOUSE_AD_URL[imNativeHouseAdNo]);
        }

        imNativeHouseAdNo = (imNativeHouseAdNo + 1) % mNativeHouseAdEn.Length;
    }

    /// <summary>
    /// Mirrors ShowNativeAd: closing the normal slot shows the bottom banner again, while the
    /// result slot leaves banners alone.
    /// </summary>
    public void HideNativeAd(bool _isResult = false)
    {
        if (!_isResult)
        {
            nativeAd.HideNativeAd();
            Instance.ShowBanner(BANNER_POS.BOTTOM, true);
        }
        else
        {
            nativeResultAd.HideNativeAd();
        }
    }

    #endregion

    #region AdMob

    /// <summary>
    /// Called once from Init; the banner is fixed to the bottom position and built from
    /// FDP_UNIT_ID_ANDROID.
    /// </summary>
    void AdMobRequestBanner()
    {

        string adUnitId = FDP_UNIT_ID_ANDROID;

        adMobBannerView = new BannerView(adUnitId, AdSize.Banner,AdPosition.Bottom);

        AdRequest.Builder builder = new AdRequest.Builder();
        AdRequest request = builder.Build();

        //この時点だと表示しな
        adMobBannerView.LoadAd(request);
    }

    public void ShowAdMobBanner()
    {
        // The null check covers calls made before Init has created the banner.
        if (adMobBannerView != null)
        {
            adMobBannerView.Show();
        }
    }

    public void HideAdMobBanner()
    {
        if (adMobBannerView != null)
        {
            adMobBannerView.Hide();
        }
    }

    #endregion
    #region UnityAds

    public void PlayUnityAds()
    {
        // Both readiness and initialisation must hold, otherwise nothing plays and no callback
        // runs; PlayVideoAd checks the same pair before calling here.
        if (Advertisement.isReady() && Advertisement.isInitialized)
        {
            ShowOptions options = new ShowOptions();
            options.pause = true;
            // Only a finished view pays out through CompleteVideoAd; skipped and failed results
            // just log, so the stored callback does not run for them.
            options.resultCallback = result =>
            {
                if (result == ShowResult.Finished)
                {
                    Debug.Log("UnityAds 再生終了");
                    CompleteVideoAd();
                }
                else if (result == ShowResult.Skipped)
                {
                    Debug.Log("UnityAds 動画スキップ");
                }
                else if (result == ShowResult.Failed)
                {
                    Debug.Log("UnityAds 再生失敗");

                }
            };

            Advertisement.Show(null, options);
        }
    }
    #endregion

    #region ビードマージン
    /// <summary>
    /// Builds a fresh UnityBeadSDK wrapper on each call; initialisation with BEAD_ID is done once
    /// in Init.
    /// </summary>
    public void ShowBead()
    {
        UnityBeadSDK beaddemo = new UnityBeadSDK();

        beaddemo.show480AD();
    }
    #endregion

    #region 共通メソッド

    /// <summary>
    /// Sends the top slot to the i-mobile banner and the bottom slot to the AdMob banner. Calls
    /// made offline are ignored, so a hide request while offline leaves the banner as it was.
    /// </summary>
    public void ShowBanner(BANNER_POS _pos, bool _flg = true)
    {
        //インターネットが使えるとき
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            switch(_pos)
            {
                case BANNER_POS.TOP:
                    IMobileSdkAdsUnityPlugin.setVisibility(miMobileBannerViewIdTop, _flg);
                    break;

                case BANNER_POS.BOTTOM:
                    if(_flg)
                    {
                        ShowAdMobBanner();
                    }
                    else
                    {
                        HideAdMobBanner();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Same fallback as ShowiMobileSpotIn plus an offline check: ShowInterstitial(7) shows
    /// full-screen spot 0 when online and nothing when offline.
    /// </summary>
    public void ShowInterstitial(int _no = 0)
    {
        //インターネットが使えるとき
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            switch (_no)
            {
                case 0:
                    ShowiMobileSpotIn(0);
                    break;

                case 1:
                    ShowiMobileSpotIn(1);
                    break;

                default:
                    ShowiMobileSpotIn(0);
                    break;
            }
        }
    }

    /// <summary>
    /// The flag and callback are saved first so whichever network completes can reach them.
    /// Networks are tried in a fixed order and the first ready one plays; if none is ready, the
    /// dialog opens instead and the callback does not run.
    /// </summary>
    public void PlayVideoAd(bool _isNoPoint = false, Action _callBack = null)
    {
        isNoPointVideoAd = _isNoPoint;

        callBackCompleteVideoAd = _callBack;

        //AppLovin
        if (AppLovin.IsIncentInterstitialReady() || AppLovin.IsPreloadedInterstitialVideo())
        {
            AppLovin.ShowRewardedInterstitial(); //ビデオ再生開始
        }
        //Unity
        else if (Advertisement.isReady() && Advertisement.isInitialized)
        {
            PlayUnityAds();
        }
        //AdColony
        else if (AdColony.IsVideoAvailable(ADCOLONY_ZONE_ID) && mAdColonyReadyFlg)
        {
            Debug.Log(gameObject.name + " triggered playing a video ad.");
            AdColony.ShowV4VC(false, ADCOLONY_ZONE_ID);
        }

        else
        {
            ShowDialog();
        }
    }

    /// <summary>
    /// Completion point for all three networks; it runs the callback saved by the latest
    /// PlayVideoAd and leaves it stored.
    /// </summary>
    void CompleteVideoAd()
    {
        if (callBackCompleteVideoAd != null)
        {
            callBackCompleteVideoAd();
        }
    }

    /// <summary>
    /// Checks readiness in the same order as PlayVideoAd, so true here means PlayVideoAd would
    /// start a network rather than the dialog, as long as nothing changes in between.
    /// </summary>
    public bool IsCanPlayVideAd()
    {
        //AppLovin
        if (AppLovin.IsIncentInterstitialReady() || AppLovin.IsPreloadedInterstitialVideo())
        {
            return true;
        }
        //Unity
        else if (Advertisement.isReady() && Advertisement.isInitialized)
        {
            return true;
        }
        //AdColony
        else if (AdColony.IsVideoAvailable(ADCOLONY_ZONE_ID) && mAdColonyReadyFlg)
        {
            return true;
        }

        return false;
    }

    public void ShowHouseAdBanner(bool _flg)
    {
    }

    /// <summary>
    /// Starts the Android share intent with the given title and text and an empty third argument.
    /// </summary>
    public void ShowShare(string _title, string _text)
    {
        AndroidSocialGate.StartShareIntent(_title, _text, string.Empty);
    }

    public void ShowShareLine(string _text)
    {
        // The text is URL-escaped before being appended, so spaces and line breaks survive in the
        // query string.
        Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(_text));
    }

    public void ShowShareTwitter(string _text)
    {
        Twitter.Post(_text, string.Empty, string.Empty); 
    }

    public void FelloActive(bool _flg)
    {
        // Offline calls leave FelloAd in its current state.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            mFelloAd.SetAdEnabled(_flg);
        }
    }

    //dp to px
    static int getDensitySize(int size)
    {
        // Reads the current activity's default display metrics through JNI, so this works only in
        // an Android player.
        AndroidJavaObject displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics");
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
        //generate object
        AndroidJavaObject wm = activity.Call<AndroidJavaObject>("getWindowManager");
        AndroidJavaObject display = wm.Call<AndroidJavaObject>("getDefaultDisplay");
        display.Call("getMetrics", displayMetrics);

        float density = displayMetrics.Get<float>("density");
        // Divides by density and adds 0.5 before truncating, which rounds to the nearest whole
        // value: 1920 at density 3 gives 640, and 1000 at density 2.625 gives 380.95 + 0.5,
        // truncated to 381.
        return (int)(size / density + 0.5f);
    }
    #endregion

    #region ビデオ広告
    //動画再生可能な時間であるか
    public bool IsVideoAdsEffectively()
    {
        //ビデオ広告をすでに見たとき
        if (PlayerPrefs.GetInt("MOVIE_AD_FLG") == 1)
        {
            //見た時点の時間をセーブファイルからもってくる
            DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("MOVIE_AD_SAVE_TIME")));

            //現時点の時間
            DateTime nowDate = DateTime.Now;

            //経過時間
            TimeSpan tsp = nowDate - oldDate;

            // Enforces a 60-second wait after the saved view time, which is read as a long string
            // and decoded with DateTime.FromBinary. Saved 30 s ago returns false; saved 75 s ago
            // clears MOVIE_AD_FLG, saves and returns true.
            if (tsp.TotalSeconds >= 60)
            {
                //見てない状態に戻す
                PlayerPrefs.SetInt("MOVIE_AD_FLG", 0);
                PlayerPrefs.Save();
                //再生指せる
                return true;
            }
            else
            {
                return false;
            }

        }
        else
        {
            //再生指せる
            return true;
        }
    }
    #endregion

    #region ダイアログ（準備中）
    //ダイアログ表示
    public void ShowDialog()
    {
        mDialogObj.SetActive(true);
        // Scales the dialog to full size over 0.5 s with an overshoot ease, while the backdrop
        // turns on at once.
        iTween.ScaleTo(mDialogObj, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        mDialogBack.SetActive(true);
    }

    //ダイアログをOKを押した時の動作
    public void ClickDialog()
    {
        // The shrink and the coroutine wait both last 0.5 s, so both objects are deactivated just
        // as the shrink ends; changing one duration means changing the other.
        iTween.ScaleTo(mDialogObj.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
        StartCoroutine(_DialogClose());
    }

    IEnumerator _DialogClose()
    {
        yield return new WaitForSeconds(0.5f);
        mDialogObj.SetActive(false);
        mDialogBack.SetActive(false);
    }

    #endregion

    #region TapJoy
    public void ShowTapjoyOfferWall()
    {
        if (!mTaojoyConnectSuccess)
        {
            return;
        }
    }

    /// <summary>
    /// Does nothing until Tapjoy has connected or while a previous payout is still being spent.
    /// Otherwise it stores the callback and asks for the balance, which arrives in
    /// HandleGetCurrencyBalanceResponse; a second call before that response replaces the stored
    /// callback.
    /// </summary>
    public void GetRewardPoint(TapjoyCallMethod _method)
    {
        if (!mTaojoyConnectSuccess)
        {
            return;
        }

        if (!mTaojoyRewardPointRequestWait)
        {
            mTapjoyCallMethod = _method;

            Tapjoy.GetCurrencyBalance();
        }
    }
    #region コールバック
    void HandleOnConnectSuccess()
    {
        Debug.Log("HandleOnConnectSuccess");

        mTaojoyConnectSuccess = true;
    }

    void HandleOnConnectFailure()
    {
        Debug.Log("HandleOnConnectFailure");
    }

    /// <summary>
    /// Gives the whole positive balance to the stored callback, shows a cut-in for that amount,
    /// then spends the same amount. For a balance of 50, the callback gets 50, the cut-in shows 50
    /// and 50 is spent; a zero balance or no pending callback does nothing.
    /// </summary>
    public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);

        if (!mTaojoyConnectSuccess)
        {
            return;
        }

        if (balance > 0 && mTapjoyCallMethod != null)
        {
            mTaojoyRewardPointRequestWait = true;

            mTapjoyCallMethod(balance);
            Debug.Log("balance = " + balance + ", HavePoint = " + GameSaveData.GetEraserPoint());

            SingletonCustom<CutInManager>.Instance.ShowCutIn(balance);
            mTapjoyCallMethod = null;

            Tapjoy.SpendCurrency(balance);
        }
	}

	public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
	}
	  
	public void HandleSpendCurrencyResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);

        // Ends the wait started in the balance handler, so GetRewardPoint can make its next
        // request.
        mTaojoyRewardPointRequestWait = false;
	}

	public void HandleSpendCurrencyResponseFailure(string error)
	{
		Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
	}
	#endregion
	#endregion

	#region adcolonyコールバック
	/// <summary>
	/// A ready signal counts only for the configured zone. Anything else repeats the configuration
	/// from Start, reassigns both delegates and clears the flag that PlayVideoAd and
	/// IsCanPlayVideAd check.
	/// </summary>
	public void OnAdAvailabilityChange(bool available, string zoneIdChanged)
    {
        //AdColonyの処理

        if (available && ADCOLONY_ZONE_ID == zoneIdChanged)
        {

                mAdColonyReadyFlg = true;
        Debug.Log("OnAdAvailabilityChange : true;");

        }
        else
        {
            AdColony.Configure(APP_VERSION, ADCOLONY_APP_ID, new string[] { ADCOLONY_ZONE_ID });
            AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
            AdColony.OnV4VCResult = UpdateCurrencyText;

            mAdColonyReadyFlg = false;

            Debug.Log("OnAdAvailabilityChange : false;");

        }

    }

    public void UpdateCurrencyText(bool success, string currencyName, int currencyAwarded)
    {
        Debug.Log("OnV4VCResult WAS JUST TRIGGERED.");
        Debug.Log("Was Successful: " + success);
        Debug.Log("--------------------------------");

        // Runs the video completion callback whatever success reports; the arguments are only
        // logged.
        CompleteVideoAd();

    }

    #endregion
    #region アプリブリプロモーションコールバック
    void onAppLovinEventReceived(string ev)
    {
        // Events are matched by substring, and only HIDDENREWARDED acts: it loads the next
        // rewarded interstitial first and then runs the completion callback.
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            //Don't do anything when reward is given
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            AppLovin.LoadRewardedInterstitial();
            CompleteVideoAd();
        }
    }

    #endregion
    #region 評価ダイアログ
    public void ShowReviewDialog()
    {
        // Each key is built by appending 1 to its base name. While the review flag is 0, each call
        // adds one to the count, and the prompt opens at count 3 and at every multiple of 10, e.g.
        // calls 3, 10, 20 and 30; once the player accepts, the flag becomes 1 and counting stops.
        if (PlayerPrefs.GetInt("SAVE_REVIEW_FLG" + 1) == 0)
        {
            PlayerPrefs.SetInt("SAVE_CHALLENGE_REVIEW_COUNT" + 1, PlayerPrefs.GetInt("SAVE_CHALLENGE_REVIEW_COUNT" + 1) + 1);
            PlayerPrefs.Save();

            if (PlayerPrefs.GetInt("SAVE_CHALLENGE_REVIEW_COUNT" + 1) == 3 || PlayerPrefs.GetInt("SAVE_CHALLENGE_REVIEW_COUNT" + 1) % 10 == 0)
            {
                ShowReview();
            }
        }
    }

    void ShowReview()
    {
        // Picks the message and button labels by language and opens a select dialog; only a
        // positive result opens the store page and saves the review flag, so declining leaves the
        // count running.
        string mes;

        if (Define.IsEnglishLanguage())
        {
            mes = "If you enjoy playing EraserParty," + Environment.NewLine + "please take a moment to rate the app. Thank you for your support!";
        }
        else
        {
            mes = "消しゴムパーティをプレイしていただきありがとうございます！" + Environment.NewLine + Environment.NewLine + "アプリを楽しいと思っていただけましたら、評価にて☆5を付けてもらえると光栄です！";
        }

        if (Define.IsEnglishLanguage())
        {
            DialogManager.Instance.SetLabel("Rate Now","Not now", "Close");
        }
        else
        {
            DialogManager.Instance.SetLabel("今すぐ評価！", "評価しない", "Close");
        }

        DialogManager.Instance.ShowSelectDialog(mes, (result) =>
        {
            if (result)
            {
                Application.OpenURL("market://details?id=jp.co.dravito.lormerio.eraserparty");
                PlayerPrefs.SetInt("SAVE_REVIEW_FLG" + 1, 1);
                PlayerPrefs.Save();
            }
        });

    }
    #endregion
}
