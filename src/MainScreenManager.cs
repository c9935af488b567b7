/*
 * Drives the in-game HUD for each player slot: turn icons, an area number, stock icons, and timed
 * speech bubbles whose text comes from per-type word tables. ShowWord arms a bubble's flag,
 * one-second hold timer and alpha. Update then counts the hold down, fades the bubble out and
 * hides it, writing the alpha to the bubble sprite and its child texts every frame. The turn
 * cut-in uses the same flag-and-alpha pattern. Several methods branch on the SINGLE_MODE_FLG
 * PlayerPrefs value, and in that mode only slots 0 and 2 act as turn slots. The per-slot arrays
 * are sized in Start from mWordObj, so ShowWord and Update depend on Start having run.
 */
using System;
using UnityEngine;

public class MainScreenManager : SingletonCustom<MainScreenManager>
{
    public enum ERASER_TYPE
    {
        NORMAL,         //noho
        CHARA,          //chara
        ROBOT
    }
    
    /// <summary>
    /// Only NORMAL and CHARA bubbles read the word type; with NONE they keep whatever text the
    /// bubble last had.
    /// </summary>
    public enum WORD_TYPE
    {
        WIN,            //まいった
        LOSE,           //負け
        RESPAWN,        // 復活ワード
        NONE
    }

    /// <summary>
    /// The values double as row indices into charaWordList, so their order must match its rows;
    /// NONE (7) has no row there.
    /// </summary>
    public enum CHARA_TYPE
    {
        KESHIGOMU_KUN,
        ICHIGO_CHAN,
        JOUGI_KUN,
        ENPITSU_KUN,
        AKAENPITSU_KUN,
        FUDEBAKO_KUN,
        INAZUMAN,
        NONE
    }

    /// <summary>
    /// Seconds value that Update compares against mIntervalTurnCutIn to decide whether the cut-in
    /// is still fading in.
    /// </summary>
    private const float INTERVAL_TIME = 1f;
    /// <summary>
    /// Alpha change per second, so a full fade between 0 and 1 takes about 0.2 s.
    /// </summary>
    private const float ALPHA_SPEED = 5f;

    //自分のターン制御
    public GameObject[] mTurnObj;
    //自分のセリフ制御
    public GameObject[] mWordObj;

    [SerializeField, Header("セリフテキスト")]
    private TextMesh[] wordText;
    
    //自分のエリア制御
    public GameObject mAreaTextAnchor;
    public NumberSpriteManager mAreaNum;

    //ターン切り替わりカットインオブジェクト
    public GameObject mTurnCutInObj;
    public GameObject[] mNoStockObj;
    public GameObject[] mPlayerIconObj;
    public GameObject[] mMaxStockIconObj;
    private bool mTurnCutInFlg;
    private float mIntervalTurnCutIn;
    private float mTurnCutInAlpha;
    public tk2dSpriteController[] mTurnCutInParts;
    /// <summary>
    /// Per-slot bubble state, indexed by player number and allocated in Start to the length of
    /// mWordObj.
    /// </summary>
    private bool[] mWordFlg;
    private float[] mWordIntervalTime;
    private float[] mWordAlpha;
    /// <summary>
    /// Row 0 holds win lines and row 1 holds lose lines; ShowWord picks one at random from the row
    /// that matches the word type.
    /// </summary>
    public string[][] normalWordList = {new string[]{"いえ〜い！", "ばんざ〜い", "やったぜ〜", "やりー", "わっしょい!", "ナイス^-^", "余裕〜♪", "出直してこい！", "^∇^ﾉ", "計算通り！", "調子いいぜ♪"},
                                        new string[]{"あ〜あ…", "くやしい！", "ここまでか…", "ちくしょう！", "やられた〜", "バカなーー", "次は本気出す", "残念…"}};
    private string[] respawnWordList = { "復活だー！", "復活！" };
    private string[] robotWordList = { "かかってこい", "さぁこい！", "覚悟しろ！" };

    // キャラクター毎の発言が追加ご変更されている場合はここを変更
    public string[,] charaWordList = new string[,]{
        { "わーい", "やったー", "わくわく！", "いいね！", "ないす！", "うわあぁぁぁ", "落ちるうぅぅ", "次は負けない", "あああぁぁ", "次はがんばる", "復活！" }, //ケシゴム
        { "私が１番！", "私の勝ちね！", "ふふっ", "やりました！", "私の勝ち！", "そんなっ！", "キャー！！", "いやー！！", "まって！！", "あきらめない！", "復活よ！"}, //いちご
        { "イェー！", "オーケイ！", "出直しな！", "イェー！", "オーケイ！", "オーノー！", "ソーリー！", "オーマイガッ", "オーノー！", "ソーリー！", "復活だゼ！" }, /*ジョウギ*/
        { "やったぁ！", "次はがんばる!", "ねぇ見た見た？", "やったぁ！", "次はがんばる!", "おしかったぁ", "もうちょっと…", "落ちちゃった!", "おしかったぁ", "もうちょっと…", "復活だよ！" }, /*エンピツ*/
        { "当然だよね！", "勝てっこないよ", "当然さ！", "当然だよね！", "当然さ！", "うそだよね…", "そんなはずが", "まさかね…", "うそだよね…", "そんなはずが", "生き返るぜ！" }, /*アカエンピツ*/
        { "や、やったぁ", "僕でも勝てた！", "なんとか勝てた", "や、やったぁ", "僕でも勝てた！", "あわあわあわ", "うぇぇぇぇ", "そんなぁ", "あわあわあわ", "うぇぇぇぇ", "復活だぁ"}, /*フデバコ　*/
        { "ビリビリするぜ", "勝つのは俺さ", "当然の勝利！", "ビリビリするぜ", "勝つのは俺さ", "バ、バカな！", "俺としたことが", "ゆ、ゆるさん！", "バ、バカな！", "ゆ、ゆるさん！", "復活するぜ！" }
     };  //稲妻男


    void Start()
    {
        // Every per-slot array must match mWordObj's length, because Update and HideWord loop over
        // mWordObj.Length and index all of them.
        mWordFlg = new bool[mWordObj.Length];
        mWordIntervalTime = new float[mWordObj.Length];
        mWordAlpha = new float[mWordObj.Length];
    }
    
    void Update () 
    {
        for (int i = 0; i < this.mWordObj.Length; ++i)
        {
            if (this.mWordFlg[i])
            {
                // Example: ShowWord sets the hold to 1 and the alpha to 1, so the bubble stays
                // fully visible for one second. Alpha then drops by 5 per second, and the bubble
                // is hidden about 0.2 s later, once alpha goes below zero.
                this.mWordIntervalTime[i] -= Time.deltaTime;
                if (this.mWordIntervalTime[i] < 0f) {

                    this.mWordAlpha[i] -= Time.deltaTime * ALPHA_SPEED;
                    if (this.mWordAlpha[i] < 0f) {
                        
                        this.mWordFlg[i] = false;
                        this.mWordObj[i].SetActive(false);
                    }
                }

                // The colour is rewritten every frame while the flag is on: the sprite in white
                // and every child's TextMesh in black. Each child of a bubble must therefore carry
                // a TextMesh.
                mWordObj[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, mWordAlpha[i]);
                foreach (Transform child in mWordObj[i].transform)
                {
                    child.gameObject.GetComponent<TextMesh>().color = new Color(0, 0, 0, mWordAlpha[i]);
                }
            }
        }

        // The cut-in runs in three phases driven by two values. While mIntervalTurnCutIn is at
        // least INTERVAL_TIME, alpha rises; once alpha reaches 1, the interval counts down at 1.5
        // per second; once the interval reaches 0, alpha falls. If the interval starts at 1, that
        // gives about 0.2 s in, 0.67 s held and 0.2 s out.
        if (mTurnCutInFlg)
        {
                if(mIntervalTurnCutIn >= INTERVAL_TIME)
                {
                    mTurnCutInAlpha += Time.deltaTime * ALPHA_SPEED;
                }

                //カウント開始
                if (mTurnCutInAlpha >= 1f)
                {
                    mIntervalTurnCutIn -= Time.deltaTime * 1.5f;
                }

                //カウント終了
                if(mIntervalTurnCutIn <= 0f)
                {
                    mTurnCutInAlpha -= Time.deltaTime * ALPHA_SPEED;
                }

                // When alpha reaches zero, the cut-in object is hidden and the flag is cleared, so
                // Update stops touching the parts.
                if (mTurnCutInAlpha <= 0f)
                {
                    mTurnCutInFlg = false;
                    mTurnCutInObj.SetActive(false);

                    ShowOnlineActiveTurnCutIn(false);
                }

                for (int i = 0; i < mTurnCutInParts.Length; i++)
                {
                    mTurnCutInParts[i].ColorA = mTurnCutInAlpha;
                    // Part 3 is indexed directly, so mTurnCutInParts needs at least four entries;
                    // that part's alpha is held at 0.8 at most, while the others follow the shared
                    // alpha.
                    if (mTurnCutInParts[3].ColorA >= 0.8f)
                    {
                        mTurnCutInParts[3].ColorA = 0.8f;
                    }
                }
            }
        }

        /// <summary>
        /// In single mode only slots 0 and 2 are switched, showing whichever one equals _nowTurn,
        /// and other slots keep their current state. In other modes every slot is turned off except
        /// _nowTurn.
        /// </summary>
        public void ShowTurnIcon(int _nowTurn) {
            if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
            {
                for (int i = 0; i < mTurnObj.Length; i++)
                {
                    if (i == 0 || i == 2)
                    {
                        if (i == _nowTurn)
                        {
                            mTurnObj[i].SetActive(true);
                        }
                        else
                        {
                            mTurnObj[i].SetActive(false);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < mTurnObj.Length; i++)
                {
                    if (i == _nowTurn)
                    {
                        mTurnObj[i].SetActive(true);
                    }
                    else
                    {
                        mTurnObj[i].SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the first _totalPlayerNum turn icons; that count must not exceed mTurnObj's
        /// length.
        /// </summary>
        public void HideTurnIcon(int _totalPlayerNum)
        {
            for (int i = 0; i < _totalPlayerNum; i++)
            {
                    mTurnObj[i].SetActive(false);
            }
        }

        /// <summary>
        /// Shows the area number only in single mode; in other modes the anchor is hidden and the
        /// number is left as it was.
        /// </summary>
        public void SetNowAreaNum(int _areaNum)
        {
            if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
            {
                mAreaTextAnchor.SetActive(true);
                mAreaNum.SetNumber("" + _areaNum, 0.4f, NumberSpriteManager.FONT_TYPE.MAX);
            }else{
                mAreaTextAnchor.SetActive(false);
            }
        }

        /// <summary>
        /// Pops up a bubble for a slot and picks its text. NORMAL uses normalWordList or
        /// respawnWordList by word type, and ROBOT always picks from robotWordList. CHARA reads the
        /// character's charaWordList row, where columns 0 to 4 are win lines, 5 to 9 are lose lines
        /// and 10 is the respawn line.
        /// </summary>
        public void ShowWord(int _playerNo, ERASER_TYPE _eraserType, WORD_TYPE _wordType = WORD_TYPE.NONE ,CHARA_TYPE _charaType = CHARA_TYPE.NONE)
        {
            //共通処理
            this.mWordFlg[_playerNo] = true;
            this.mWordIntervalTime[_playerNo] = 1f;
            this.mWordObj[_playerNo].SetActive(true);
            this.mWordAlpha[_playerNo] = 1f;

            //ノホ電
            if (_eraserType == ERASER_TYPE.NORMAL) {
                //勝ち
                if (_wordType == WORD_TYPE.WIN) {
                    this.wordText[_playerNo].text = this.normalWordList[0][UnityEngine.Random.Range(0, this.normalWordList[0].Length)];
                }
                //負け
                else if (_wordType == WORD_TYPE.LOSE) {
                    int random = UnityEngine.Random.Range(0, this.normalWordList[1].Length);
                    this.wordText[_playerNo].text = this.normalWordList[1][random];
                }
                //復活
                else if (_wordType == WORD_TYPE.RESPAWN) { 
                    this.wordText[_playerNo].text = this.respawnWordList[UnityEngine.Random.Range(0, respawnWordList.Length)];
                }
            }
            //char
            else if (_eraserType == ERASER_TYPE.CHARA)
            {
                //勝ち
                if (_wordType == WORD_TYPE.WIN) {
                        // Random.Range with int arguments excludes the upper bound, so Range(0,5)
                        // yields 0 to 4 and Range(5,10) yields 5 to 9.
                        this.wordText[_playerNo].text = this.charaWordList[(int)_charaType, UnityEngine.Random.Range(0,5)];
                }
                //負け
                else if (_wordType == WORD_TYPE.LOSE) {
                        this.wordText[_playerNo].text = this.charaWordList[(int)_charaType, UnityEngine.Random.Range(5,10)];
                }
                //復活
                else if (_wordType == WORD_TYPE.RESPAWN) {
                        this.wordText[_playerNo].text = this.charaWordList[(int)_charaType, 10];
                }
            }
            //ロボット
            else if (_eraserType == ERASER_TYPE.ROBOT)
            {
                this.wordText[_playerNo].text = this.robotWordList[UnityEngine.Random.Range(0, this.robotWordList.Length)];
            }

            // Scale Y is reset to 0 before tweening to 1 over 0.5 s, so each call replays the
            // pop-in even if the bubble was already showing.
            this.mWordObj[_playerNo].transform.localScale = new Vector3(1, 0, 1);
            iTween.ScaleTo(this.mWordObj[_playerNo], iTween.Hash(
                                                            "y",1,
                                                            "time" ,0.5f,
                                                            "easetype",iTween.EaseType.easeOutBack));
        }

        /// <summary>
        /// Hides all bubbles at once, skipping the fade that Update would otherwise run.
        /// </summary>
        public void HideWord()
        {
            for (int i = 0; i < this.mWordObj.Length; ++i)
            {
                this.mWordFlg[i] = false;
                this.mWordObj[i].SetActive(false);
            }
        }

        public void ShowTurnCutIn(int _playerNo) {

        }

        /// <summary>
        /// Slot 1 never gets a no-stock marker here.
        /// </summary>
        public void ShowNoStock(int _playerNo)
        {
            if (_playerNo != 1)
            {
                this.mNoStockObj[_playerNo].SetActive(true);
            }
        }

        /// <summary>
        /// Player icons are shown only outside single mode, for the first _playerNum slots; nothing
        /// here hides them.
        /// </summary>
        public void ShowPlayerIcon(int _playerNum) {
            if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0) {
                for (int i = 0; i < _playerNum; i++) {
                    mPlayerIconObj[i].SetActive(true);
                }
            }
        }

    public void ShowMaxStockIcon(int _playerNo,bool _flg)
    {
        // Slots without an assigned icon are skipped.
        if(mMaxStockIconObj[_playerNo] != null)
        {
            mMaxStockIconObj[_playerNo].SetActive(_flg);
        }
    }


    //「消しゴムくんに任せるでゲソ！」的な説明
    public GameObject goEraserWordObj;
    /// <summary>
    /// _charaNo selects the side image: -2 hides it, -1 (the default) uses "keshigomu_kun", and any
    /// other value uses "sub_chara_" plus the number, so 3 gives "sub_chara_3". The object needs
    /// children named "Text" and "SubChara".
    /// </summary>
    public void ShowGoEraserWord(string _word, int _charaNo = -1 )
    {
        // Stopping running tweens and zeroing the Y scale lets a new call restart the animation,
        // instead of blending with an earlier pop-in or its scheduled shrink.
        iTween.Stop(goEraserWordObj);
        goEraserWordObj.transform.SetLocalScaleY(0);
        goEraserWordObj.transform.FindChild("Text").GetComponent<TextMesh>().text = _word;

        if(_charaNo == -2)
        {
            goEraserWordObj.transform.FindChild("SubChara").gameObject.SetActive(false);
        }else
        {
	        string imageName = _charaNo != -1 ? "sub_chara_" + _charaNo : "keshigomu_kun";
    	    goEraserWordObj.transform.FindChild("SubChara").GetComponent<tk2dSprite>().SetSprite(imageName);
            goEraserWordObj.transform.FindChild("SubChara").gameObject.SetActive(true);
        }

        // Two tweens are queued: a 0.4 s pop-in, then, after a 2 s delay, a 0.2 s shrink back to
        // zero. The message therefore hides itself without HideGoEraserWord.
        iTween.ScaleTo(goEraserWordObj,iTween.Hash("y",1f,"time",0.4f,"islocal",true,"easetype",iTween.EaseType.easeOutBack));
        iTween.ScaleTo(goEraserWordObj,iTween.Hash("y",0f,"delay",2.0f,"time",0.2f,"islocal",true,"easetype",iTween.EaseType.easeInQuad));
    }

    public void HideGoEraserWord()
    {
    }

    // ターン交代カットインの表示フラグ
    public void ShowOnlineActiveTurnCutIn(bool _value, int _playerNo = 0)
    {
        CreateOnlineUIManager();
    }

    // プレイヤー名の表示フラグ
    public void ShowOnlinePlayerName(bool _value)
    {
        CreateOnlineUIManager();
    }

    // プレイヤーの言葉
    public void ShowOnlineWord(int _playerNo)
    {
        CreateOnlineUIManager();
    }

    public void HideOnlineWord()
    {
        CreateOnlineUIManager();
    }

    // ステージ開始時のカットイン
    public void ShowOnlineRoundCutIn(bool _startFlg)
    {
        CreateOnlineUIManager();
    }

    void CreateOnlineUIManager()
    {
    }
}
