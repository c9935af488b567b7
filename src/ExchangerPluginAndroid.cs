/*
 * Connects Unity scripts to an Android Java wrapper class for full-screen, finish-screen and
 * prelude ads. Calls go out as static methods on an AndroidJavaClass that is loaded on first use.
 * Replies come back as Unity messages, which reach this component because Awake renames its
 * GameObject to the class name and registers that name with the wrapper. The message handlers turn
 * each reply's string cause into an int code and pass it to the static events, using a fixed code
 * when the text is not a number. PreludeConfig builds the options string that ShowPrelude
 * forwards.
 */
using System;
using System.Linq;
using UnityEngine;

public class ExchangerPluginAndroid : MonoBehaviour {

    // 縦画面のみ
    // 横画面のみ
    // Activity設定を使う
    public const int OrientationAuto        = 1;
    public const int OrientationPortrait    = 2;
    public const int OrientationLandscape   = 3;

    // 「FullScreen君」画像あるいは「メタップス エクスチェンジ」タイトル画像の読込みに失敗した
    // GUIを生成することが出来なかった
    public const int ShowErrorNoApplication = 0;
    public const int ShowErrorGUI = 1;

    // Exchanger対応アプリがすべてインストールされた(ExchangerPluginAndroidを使得ないSDK)
    // Exchanger非対応OSバージョン
    public const int ShowNoticeAppliAllInstalled = 2;
    public const int ShowNoticeNotLoaded = 3;

    // バックボタン
    // 閉じるボタン
    // 終了ボタン
    // Fullscreen君以外を押した
    // URLを開いた
    // ダウンロード開始
    // FullScreenAd.dismiss
    public const int DismissBackButton  = 0;
    public const int DismissCloseButton = 1;
    public const int DismissFinishButton= 2;
    public const int DismissOutside     = 3;
    public const int DismissOpenUrl     = 4;
    public const int DismissDownload    = 5;
    public const int DismissMethodCall  = 6;

    // Java wrapperへのハンドルを保持する
    static AndroidJavaClass exchanger = null;

    // プラグイン用のリスナー
    public static event Action onStartWaiting
    {
        // Synchronized on a static accessor locks on the type, so subscriptions to these events
        // from several threads run one at a time.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add { startWaitingListener += value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove { startWaitingListener -= value; }
    }
    public static event Action onShow
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add { showListener += value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove { showListener -= value; }
    }
    public static event Action<int> onShowNotPossible
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add { showNotPossibleListener += value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove { showNotPossibleListener -= value; }
    }
    public static event Action<int> onDismiss
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add { dismissListener += value; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove { dismissListener -= value; }
    }
    /// <summary>
    /// Used when the finish screen cannot be shown: it gets the cause code, and returning false
    /// keeps the app running; when it is unset, the app quits.
    /// </summary>
    public static Func<int, bool> isQuitOnShowNotPossible;


    // Java wrapperへのアクセス用のプロパティ
    static AndroidJavaClass Exchanger
    {
        // The Java class handle is created on first access and cached in exchanger, so every later
        // call reuses it.
        get
        {
            if (exchanger == null)
            {
                Debug.Log("EXCHANGER_UNITY Loading Exchanger Unity wrapper");

                // Java wrapperのロード
                exchanger = new AndroidJavaClass("com.metaps.UnityWrapper");
            }

            return exchanger;
        }
    }

    private static Action startWaitingListener;
    private static Action showListener;
    private static Action<int> showNotPossibleListener;
    private static Action<int> dismissListener;

    // ゲームオブジェクト生成直後に1度だけコールされる
    void Awake()
    {
        // Registration runs only on an Android device, not in the editor. GetType().ToString()
        // gives "ExchangerPluginAndroid", the name the wrapper's messages are sent to.
        if (Application.platform == RuntimePlatform.Android && (!Application.isEditor))
        {
            // ゲームオブジェクトの名前を変える
            gameObject.name = this.GetType().ToString();

            // ゲームオブジェクトの名前をハンドラに設定する
            // Java wrapper -> Unity scriptへのメッセージを受けるのに必要
            SetCallbackHandler(gameObject.name);

            Debug.Log("EXCHANGER_UNITY Wrapper sends message to " + gameObject.name);

            // ゲームオブジェクトを破棄しない
            DontDestroyOnLoad(this);
        }
    }

    // Java wrapper -> Unity scriptへのメッセージを送る先を指定する
    static void SetCallbackHandler(string handlerName)
    {
        // Passes the GameObject name to the wrapper's setHandlerName. The handler methods below
        // must keep their exact names, because SendMessage-style delivery finds the method by
        // name.
        Exchanger.CallStatic("setHandlerName", new object[] { handlerName });
    }

    /* exchanger系メソッド */

    // FullScreenAdの初期化
    public static void Start(string applicationCode, int orientation, bool testMode)
    {
        // orientation takes one of the Orientation constants (1 to 3). The arguments go to the
        // Java side as an object array in this order.
        Exchanger.CallStatic("start", new object[] { applicationCode, orientation, testMode } );
    }

    // FullScreenAdの表示
    public static void ShowFullScreen(bool useListener, bool noWait)
    {
        Exchanger.CallStatic("showFullScreen", new object[]{ useListener, noWait });
    }

    // FullScreenAdを抜ける
    public static void DismissFullScreen()
    {
        Exchanger.CallStatic("dismissFullScreen", new object[]{});
    }

    // 終了画面の表示
    public static void ShowFinishScreen(bool useListener, bool noWait)
    {
        Exchanger.CallStatic("showFinishScreen", new object[]{ useListener, noWait });
    }

    // 終了画面を抜ける
    public static void DismissFinishScreen()
    {
        Exchanger.CallStatic("dismissFinishScreen", new object[]{});
    }

    // プレルード表示
    public static void ShowPrelude(bool useListener, PreludeConfig config)
    {
        // A null config sends a null string to the Java side. Otherwise the text from
        // ConvertToJSON is sent, which may be "{}" when no option is valid.
        string jsonString = null;
        if (config != null)
        {
            jsonString = config.ConvertToJSON();
        }
        Exchanger.CallStatic("showPrelude", new object[] { useListener, jsonString });
    }

    // プレルード終了
    public static void DismissPrelude()
    {
        Exchanger.CallStatic("dismissPrelude", new object[] { });
    }

    // 待機開始リスナー
    // Java wrapper -> Unity script
    // メッセージ名：　　ExchangerListenerOnStartWaiting
    // メッセージデータ：なし
    public void ExchangerListenerOnStartWaiting()
    {
        Debug.Log("EXCHANGER_UNITY Wrapper called onStartWaiting");

        // Each handler checks the delegate for null first, because invoking a delegate with no
        // subscribers would throw.
        if (startWaitingListener != null)
        {
            startWaitingListener();
        }
    }

    // 表示開始リスナー
    // Java wrapper -> Unity script
    // メッセージ名：　　ExchangerListenerOnShow
    // メッセージデータ：なし
    public void ExchangerListenerOnShow() {
        Debug.Log("EXCHANGER_UNITY Wrapper called onShow");

        if (showListener != null)
        {
            showListener();
        }
    }

    // 表示失敗リスナー
    // Java wrapper -> Unity script
    // メッセージ名：　　ExchangerListenerOnShowNotPossible
    // メッセージデータ：cause：エラー要因
    public void ExchangerListenerOnShowNotPossible(string cause)
    {
        Debug.Log("EXCHANGER_UNITY Wrapper called onShowNotPossible : cause [" + cause + "]");

        if (showNotPossibleListener != null)
        {
            try
            {
                // Convert.ToInt32 parses the cause text, so "2" becomes
                // ShowNoticeAppliAllInstalled. Text that does not parse, such as "x", is logged
                // and reported as ShowErrorNoApplication (0) instead.
                showNotPossibleListener(System.Convert.ToInt32(cause));
            }
            catch
            {
                Debug.Log("EXCHANGER_UNITY Wrapper sends an incorrect cause [" + cause + "]");
                showNotPossibleListener(ShowErrorNoApplication);
            }
        }
    }
    // Finish表示失敗リスナー
    // Java wrapper -> Unity script
    // メッセージ名：　　ExchangerListenerOnShowNotPossibleOnFinish
    // メッセージデータ：cause：エラー要因
    public void ExchangerListenerOnShowNotPossibleOnFinish(string cause)
    {
        Debug.Log("EXCHANGER_UNITY Wrapper called onShowNotPossible in finish context : cause [" + cause + "]");

        if (showNotPossibleListener != null)
        {
            try
            {
                // Uses the same conversion and fallback as ExchangerListenerOnShowNotPossible and
                // reaches the same onShowNotPossible subscribers.
                showNotPossibleListener(System.Convert.ToInt32(cause));
            }
            catch
            {
                Debug.Log("EXCHANGER_UNITY Wrapper sends an incorrect cause [" + cause + "]");
                showNotPossibleListener(ShowErrorNoApplication);
            }
        }
        // Quitting is the default: the app quits unless isQuitOnShowNotPossible is set and returns
        // false. If the cause fails to parse, the default stands. Example: cause "3" with a
        // predicate that returns false keeps the app open, but cause "x" quits.
        bool isQuitOnShowNotPossibleOnFinish = true;
        if (isQuitOnShowNotPossible != null)
        {
            try
            {
                isQuitOnShowNotPossibleOnFinish = isQuitOnShowNotPossible(System.Convert.ToInt32(cause));
            }
            catch
            {
                Debug.Log("EXCHANGER_UNITY Wrapper sends an incorrect cause [" + cause + "]");
            }
        }
        if (isQuitOnShowNotPossibleOnFinish)
        {
            Application.Quit();
        }
    }

    // 離脱リスナー
    // Java wrapper -> Unity script
    // メッセージ名：　　ExchangerListenerOnDismiss
    // メッセージデータ：cause：離脱要因
    public void ExchangerListenerOnDismiss(string cause)
    {
        Debug.Log("EXCHANGER_UNITY Wrapper called onDismiss : cause [" + cause + "]");

        if (dismissListener != null)
        {
            try
            {
                // A cause that does not parse is reported as DismissCloseButton (1). Numeric text,
                // for example "4" for DismissOpenUrl, passes through as it is.
                dismissListener(System.Convert.ToInt32(cause));
            }
            catch
            {
                Debug.Log("EXCHANGER_UNITY Wrapper sends an incorrect cause [" + cause + "]");
                dismissListener(DismissCloseButton);
            }
        }
    }

    // プレルードを表示する際のconf.
    // "orientation"、"position"、"size"キーがJSONサポート。
    // 値が設定されていない場合、JSON stringの作成の際は無視される。
    // 値は定義値（FullScreenJS.Exchanger.Prelude.Orientation, FullScreenJS.Exchanger.Prelude.Position）がサポート。
    public class PreludeConfig
    {
        /// <summary>
        /// The key and value constants include their single quotes, so ConvertToJSON joins them as
        /// they are; the output has single-quoted keys and strings, not double-quoted ones.
        /// </summary>
        const string JsonKeyOrientation = "'orientation'";
        const string JsonKeyPosition = "'position'";
        const string JsonKeyIconSize = "'size'";
        const string JsonKeyIconNumber = "'number'";

        public const string OrientationHorizontal = "'horizontal'";
        public const string OrientationVertical = "'vertical'";

        public const string PositionTop = "'top'";
        public const string PositionBottom = "'bottom'";
        public const string PositionLeft = "'left'";
        public const string PositionRight = "'right'";
        public const string PositionTopLeft = "'top-left'";
        public const string PositionTopRight = "'top-right'";
        public const string PositionBottomLeft = "'bottom-left'";
        public const string PositionBottomRight = "'bottom-right'";

        /// <summary>
        /// The string fields default to empty strings, not null. An empty value matches no
        /// constant, so it is left out of the output.
        /// </summary>
        public string Orientation = string.Empty;
        public string Position = string.Empty;
        public int IconNumber;
        public int IconSize;

        public string ConvertToJSON()
        {
            string configJson = string.Empty;
            // A default config passes this test because its strings are empty rather than null, so
            // it yields "{}". The result is an empty string only when both strings are null and
            // both numbers are 0.
            if (Orientation != null || Position != null || IconNumber != 0 || IconSize != 0)
            {
                configJson += "{";
                if (Orientation != null)
                {
                    // Only the two orientation constants are accepted. Any other text, including
                    // "vertical" without its quotes, is skipped without notice.
                    if (Orientation.Equals(PreludeConfig.OrientationHorizontal) || Orientation.Equals(PreludeConfig.OrientationVertical))
                    {
                        configJson += JsonKeyOrientation + ":" + Orientation;
                    }
                }
                if (Position != null)
                {
                    String[] allPositions = { PositionTop, PositionBottom, PositionLeft, PositionRight, PositionTopLeft, PositionTopRight, PositionBottomLeft, PositionBottomRight };
                    // Contains is the System.Linq extension and compares with ordinary string
                    // equality.
                    if (allPositions.Contains(Position))
                    {
                        // A length greater than 1 means something already follows the opening
                        // brace, so a comma separator is needed.
                        configJson += (configJson.Length > 1 ? ", " : string.Empty) + JsonKeyPosition + ":" + Position;
                    }
                }
                if (IconNumber != 0)
                {
                    // Example: with no valid orientation, Position = PositionTop, IconNumber = 4
                    // and IconSize = 0, the result is {'position':'top', 'number':4}.
                    configJson += (configJson.Length > 1 ? ", " : string.Empty) + JsonKeyIconNumber + ":" + IconNumber;
                }
                if (IconSize != 0)
                {
                    configJson += (configJson.Length > 1 ? ", " : string.Empty) + JsonKeyIconSize + ":" + IconSize;
                }
                configJson += "}";
            }

            return configJson;
        }
    }
}
