/*
 * Runs the end-of-match result screen. Awake fades in a dark overlay and picks one presentation: a
 * draw banner, a single ranking board for the current player count, or a stacked list of tied
 * winners. Each presentation sets closeTime and schedules effects and sounds through delayed
 * coroutines. Update counts closeTime down and ends the production, or ends it early on a touch
 * once the fade has passed. Other code reads IsInProduction to know when the screen is finished,
 * and the delayed cracker effect checks the same flag so it does nothing after an early end.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PartyBattle_Result : MonoBehaviour {
    //----- params -----
    [SerializeField, Header("順位出現時間")] private float RANK_APPEAR_TIME = 0.5f;//順位出現時間
    [SerializeField, Header("順位出現間隔")] private float RANK_APPEAR_INTERVAL = 0.2f;//順位出現間隔
    [SerializeField, Header("プレイヤー出現時間")] private float PLAYER_APPEAR_TIME = 0.5f;//プレイヤー出現時間
    [SerializeField, Header("プレイヤー出現間隔")] private float PLAYER_APPEAR_INTERVAL = 0.2f;//プレイヤー出現間隔
    [SerializeField, Header("余韻時間")] private float REVER_TIME = 3;//余韻の時間
    /// <summary>
    /// Indexed by GetResultAnchorNo, so element 0 is the 2-player board, 1 the 3-player board and 2
    /// the 4-player board.
    /// </summary>
    [Header("人数毎の結果アンカー"), SerializeField] private GameObject[] resultAnchor = null;//人数分の結果リスト
    [Header("プレイヤー番号アンカー"), SerializeField] private GameObject[] playerNoAnchors = null;//プレイヤー番号アンカー
    /// <summary>
    /// Used both as the overlay fade length and as the base delay for every entrance animation, so
    /// entries start once the fade is done.
    /// </summary>
    private float FADE_TIME = 0.25f;//フェードアウトにかかる時間

    //----- field -----
    [SerializeField,Header("複数人勝利リザルトアンカー")]private GameObject multiWinPlayerAnchor = null;//複数人勝利リザルトアンカー
    [Header("複数人勝利プレイヤー画像"), SerializeField]private tk2dSpriteController multiWinPlayerSprite = null;//複数人勝利プレイヤー画像
    private tk2dSpriteController[] multiWinPlayerSpriteList;//勝利プレイヤーのスプライトリスト
    private float playerNoHeight;//プレイヤー番号の高さ
    private Vector3 createPos;//作成位置
    private List<int> winPlayerList = new List<int>();


    //----- field -----
    [SerializeField, Header("プレイヤー番号")] private SpriteList[] playerNo = null;//プレイヤー番号リスト
    [SerializeField,Header("順位")] private SpriteList[] rankTex = null;//順位の画像
    [SerializeField,Header("プレイヤー表示エフェクト")] private EffectList[] playerShowEffect = null;//プレイヤー表示エフェクト
    /// <summary>
    /// Set at the end of ShowResult and cleared by the timeout in Update or by SkipProduction.
    /// </summary>
    private bool isInProduction = false;//リザルト演出中かどうか

    //----- field -----
    [SerializeField, Header("クラッカーエフェクト")] private ParticleSystem crackerEffect = null;//クラッカーエフェクト
    [SerializeField, Header("紙吹雪エフェクト")] private ParticleSystem[] confettiEffect = null;//紙吹雪エフェクト
    [SerializeField, Header("出現エフェクト")] private ParticleSystem[] appearEffect = null;//出現エフェクト

    //----- property -----
    private float closeTime;//経過時間
    /// <summary>
    /// closeTime counts down the time left before the production ends on its own, while
    /// productionTime counts up from zero and blocks skipping until FADE_TIME has passed.
    /// </summary>
    private float productionTime;

    [SerializeField, Header("フェード")]private tk2dSpriteController fadeSprite = null;

    [SerializeField, Header("打ち上げ花火")]private FireWorksManager fireWorksManager = null;


    [SerializeField,Header("Draw")]private GameObject drawTex = null;



    /// <summary>
    /// Fades the overlay to half-transparent black rather than to opaque, so the result drawn above
    /// it stays on a dimmed scene.
    /// </summary>
    void Awake() {
        var hash = iTween.Hash(iTween.PARAM_LIST.COLOR, new Color(0f, 0f, 0f, 0.5f), iTween.PARAM_LIST.TIME, FADE_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuint);
        iTween.ColorTo(fadeSprite.gameObject, hash);

        ShowResult();
        productionTime = 0;
    }
	//------------------------------------------------------------
	// 機　能：更新処理
	// 引　数：なし
	// 戻り値：なし
	//------------------------------------------------------------
	void Update () {
        // While producing, counts down and ends the production on time, or on a touch once the
        // fade is over.
        if (isInProduction)
        {
            closeTime -= Time.deltaTime;
            productionTime += Time.deltaTime;
            if (closeTime <= 0.0f)
            {
                isInProduction = false;
                //紙吹雪を止める
                for (int i = 0; i < confettiEffect.Length; i++)
                {
                    // Turning loop off lets the confetti finish its current particles instead of
                    // stopping them abruptly.
                    confettiEffect[i].loop = false;
                }
            }
            else if(productionTime>=FADE_TIME&&SingletonCustom<TouchManager>.Instance.CheckTouchDown(0)){
                SkipProduction();
            }
        }
	}

    /// <summary>
    /// リザルトの表示
    /// </summary>
    public void ShowResult()
    {
        //アンカーを表示する
        if (SingletonCustom<Challenge_StageManager>.Instance.IsDraw() == false)
        {
            // A winner count of zero or less takes the ranking path. Any positive count is treated
            // as a tie between several winners.
            if(SingletonCustom<Challenge_StageManager>.Instance.GetWinPlayerNoNum() <= 0){
                // Gives each player sprite on the selected board the number of the player in the
                // same slot of the rank data.
                for (int i = 0; i < playerNo[GetResultAnchorNo()].sprite.Length; ++i)
                {
                    playerNo[GetResultAnchorNo()].sprite[i].TextureName = "rp_player_" + SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[i].playerNo;
                }

                // Anchor 1 (three players) starts no animation here, so its board is not activated
                // by this method.
                switch (GetResultAnchorNo())
                {
                    case 0: ShowResultTwo(); break;
                    case 1: break;
                    case 2: ShowResultFour(); break;
                }

                // Must follow the switch because ShowResultTwo and ShowResultFour set closeTime.
                // With the defaults a two-player result gives closeTime 0.25+0.5+3 = 3.75, so
                // fireworks get 3.0.
                fireWorksManager.SetShootUpTime(closeTime * 0.8f);
            }
            else{
                ShowResultMultiWinPlayer();
            }
        }
        else
        {
            //Drawの演出
            drawTex.transform.SetLocalScale(0, 0, 1.0f);
            {
                // The draw banner grows from zero to full size with an overshooting ease that
                // starts once the fade ends.
                var hash = iTween.Hash(
                                       iTween.PARAM_LIST.IS_LOCAL, true,
                                       iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f, //axis
                                       iTween.PARAM_LIST.TIME, PLAYER_APPEAR_TIME,
                                       iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
                                       iTween.PARAM_LIST.DELAY, FADE_TIME
                    );
                iTween.ScaleTo(drawTex, hash);

                drawTex.SetActive(true);

                appearEffect[0].Play();

                // A draw disables fireworks and uses only the appear effect and the first confetti
                // system.
                fireWorksManager.enabled = false;
                if(!confettiEffect[0].isPlaying){
                    confettiEffect[0].Play();
                }
                
                closeTime = FADE_TIME + PLAYER_APPEAR_TIME + REVER_TIME;
                StartCoroutine(_PlayAppearResultSE(FADE_TIME));
            }

        }

        // Set last, after every coroutine has been started. Their waits run across frames, so the
        // cracker coroutine reads the final value of this flag.
        isInProduction = true;
    }

    private void ShowResultTwo()
    {
        // The board starts at zero scale and pops in after the fade, with the same timing as the
        // draw banner.
        resultAnchor[GetResultAnchorNo()].transform.SetLocalScale(0, 0, 1.0f);
        {
            var hash = iTween.Hash(
                                   iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f, //axis
                                   iTween.PARAM_LIST.TIME, PLAYER_APPEAR_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
                                   iTween.PARAM_LIST.DELAY, FADE_TIME
                );
            iTween.ScaleTo(resultAnchor[GetResultAnchorNo()], hash);

            resultAnchor[GetResultAnchorNo()].SetActive(true);

            closeTime = FADE_TIME + PLAYER_APPEAR_TIME + REVER_TIME;
            // Crackers fire as the pop-in finishes: 0.25+0.5 = 0.75s with the defaults.
            StartCoroutine(_PlayCrackerEffect(FADE_TIME + PLAYER_APPEAR_TIME));
            for (int i = 0; i < appearEffect.Length; ++i)
            {
                appearEffect[i].Play();
            }
            StartCoroutine(_PlayAppearResultSE(FADE_TIME));
        }
    }

    private void ShowResultFour()
    {
        //順位
        for (int i = 0; i < rankTex[GetResultAnchorNo()].sprite.Length; ++i)
        {
            var hash = iTween.Hash(
                                   iTween.PARAM_LIST.IS_LOCAL, true,
                                   iTween.PARAM_LIST.X, rankTex[GetResultAnchorNo()].sprite[i].transform.localPosition.x - 500,
                                   iTween.PARAM_LIST.TIME, 1.0f,
                                   iTween.PARAM_LIST.DELAY, FADE_TIME + 0.2f * i
                );
            iTween.MoveFrom(rankTex[GetResultAnchorNo()].sprite[i].gameObject, hash);
        }
        for (int i = 0; i < rankTex[GetResultAnchorNo()].sprite.Length; ++i)
        {
            // Assumes this board has no more rank sprites than there are entries in the rank data.
            rankTex[GetResultAnchorNo()].sprite[i].TextureName = "rp_rank_" + SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData()[i].rank;
        }

        // Reveals run from the last index to the first. With 4 players the anchor delays are 1.25,
        // 2.0, 2.75 and 3.5s for indices 3, 2, 1 and 0, so index 0 appears last.
        for (int i = 0; i < playerNoAnchors.Length; ++i)
        {
            // Stopping first keeps any tween already running on the anchor from fighting the new
            // slam-in from scale 3 to 1 over 0.125s.
            iTween.Stop(playerNoAnchors[i]);
            playerNoAnchors[i].transform.SetLocalScale(3, 3, 1.0f);
            var hash = iTween.Hash(
                                   iTween.PARAM_LIST.IS_LOCAL, true,
                                   iTween.PARAM_LIST.X, 1, iTween.PARAM_LIST.Y, 1,
                                   iTween.PARAM_LIST.TIME, PLAYER_APPEAR_TIME * 0.25f,
                                   iTween.PARAM_LIST.DELAY, FADE_TIME + (SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1 - i) * 0.75f + 1.0f,
                                   iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuint
                );
            iTween.ScaleTo(playerNoAnchors[i], hash);
        }
        for (int i = 0; i < SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum(); ++i)
        {
            // Each player sprite starts invisible and fades to full alpha at the same moment its
            // anchor slams in, keeping its own RGB.
            playerNo[GetResultAnchorNo()].sprite[i].ColorA = 0;
            {
                var hash = iTween.Hash(
                                       iTween.PARAM_LIST.COLOR, new Color(playerNo[GetResultAnchorNo()].sprite[i].ColorR, playerNo[GetResultAnchorNo()].sprite[i].ColorG, playerNo[GetResultAnchorNo()].sprite[i].ColorB, 1f),
                                       iTween.PARAM_LIST.TIME, PLAYER_APPEAR_TIME,
                                       iTween.PARAM_LIST.DELAY, FADE_TIME + ((SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1 - i) * 0.75f + 1.0f),
                                       iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuint
                    );
                iTween.ColorTo(playerNo[GetResultAnchorNo()].sprite[i].gameObject, hash);
            }
            StartCoroutine(_PlayerShowEffect(i, FADE_TIME + ((SingletonCustom<Challenge_StageManager>.Instance.GetPlayerRankData().Length - 1 - i) * 0.75f + 1.0f)));
        }

        // With the defaults this is 0.25+0.5*4*1.5+3 = 6.25s.
        closeTime = FADE_TIME + PLAYER_APPEAR_TIME * 4 * 1.5f + REVER_TIME;

        // The cracker fires together with the last reveal, which is index 0 at 3.5s for four
        // players.
        StartCoroutine(_PlayCrackerEffect(FADE_TIME + ((SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum() - 1) * 0.75f + 1.0f)));

        resultAnchor[GetResultAnchorNo()].SetActive(true);
    }
    private void ShowResultMultiWinPlayer(){
        // Tied winners are sorted so they are listed top-down in ascending player number.
        winPlayerList = SingletonCustom<Challenge_StageManager>.Instance.GetWinPlayerNo();
        winPlayerList.Sort();

        //プレイヤー番号の高さ
        playerNoHeight = multiWinPlayerSprite.Size.y;
        multiWinPlayerSpriteList = new tk2dSpriteController[winPlayerList.Count];
        createPos = multiWinPlayerSprite.transform.position;

        // Stacks the sprites vertically with a gap of 0.2 of a sprite height, centred on the
        // template. For 2 winners of height h the first sits 0.6h above and the next 1.2h lower,
        // at -0.6h.
        createPos.y += ((playerNoHeight * winPlayerList.Count) + (playerNoHeight * 0.2f * (winPlayerList.Count - 1))) * 0.5f - playerNoHeight * 0.5f;

        // The template is reused as the top entry, the same way the horizontal player rows reuse
        // theirs.
        multiWinPlayerSpriteList[0] = multiWinPlayerSprite;
        multiWinPlayerSpriteList[0].TextureName = "rp_player_" + winPlayerList[0];
        for (int i = 0; i < winPlayerList.Count; i++)
        {
            //作成
            if (multiWinPlayerSpriteList[i] == null)
            {
                multiWinPlayerSpriteList[i] = Instantiate(multiWinPlayerSprite, createPos, Quaternion.identity) as tk2dSpriteController;
                multiWinPlayerSpriteList[i].TextureName = "rp_player_" + winPlayerList[i];
                multiWinPlayerSpriteList[i].transform.parent = multiWinPlayerSprite.transform.parent;
            }
            else
            {
                //初期位置取り直し
                multiWinPlayerSpriteList[i].transform.position = createPos;
            }

            //次の作成位置
            createPos.y -= playerNoHeight * 1.2f;

        }

        // After the list is built, the whole anchor pops in like the two-player board and uses the
        // same closeTime and cracker timing.
        multiWinPlayerAnchor.transform.SetLocalScale(0, 0, 1.0f);
        {
            var hash = iTween.Hash(
                                   iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f, //axis
                                   iTween.PARAM_LIST.TIME, PLAYER_APPEAR_TIME, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
                                   iTween.PARAM_LIST.DELAY, FADE_TIME
                );
            iTween.ScaleTo(multiWinPlayerAnchor, hash);

            multiWinPlayerAnchor.SetActive(true);

            closeTime = FADE_TIME + PLAYER_APPEAR_TIME + REVER_TIME;
            StartCoroutine(_PlayCrackerEffect(FADE_TIME + PLAYER_APPEAR_TIME));
            for (int i = 0; i < appearEffect.Length; ++i)
            {
                appearEffect[i].Play();
            }
            StartCoroutine(_PlayAppearResultSE(FADE_TIME));
        }

    }

	//------------------------------------------------------------
	// 機　能：リザルト演出中かどうかのフラグを返すだけ
	// 引　数：なし
	// 戻り値：演出中ならtrue
	//------------------------------------------------------------
	public bool IsInProduction()
	{
		return isInProduction;
	}

	//------------------------------------------------------------
	// 機　能：プレイヤーの表示演出を再生
	// 引　数：_no	プレイヤー番号
	// 戻り値：
	//------------------------------------------------------------
	IEnumerator _PlayerShowEffect( int _no, float _delay )
	{
		yield return new WaitForSeconds( _delay );
		// Slots may be left empty in the inspector. An empty slot skips both the particle effect
		// and its sound.
		if( playerShowEffect[GetResultAnchorNo()].effect[_no] != null )
		{
			playerShowEffect[GetResultAnchorNo()].effect[_no].Play();
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.APPEAR_RESULT, false, 0.2f, 1f, 1f );
		}
	}

	//------------------------------------------------------------
	// 機　能：クラッカーのエフェクト再生
	// 引　数：_waitTime	遅延時間
	// 戻り値：
	//------------------------------------------------------------
	IEnumerator _PlayCrackerEffect( float _waitTime )
	{
		yield return new WaitForSeconds( _waitTime );
		// Does nothing if the production already ended by timeout or skip during the wait.
		if( isInProduction == true )
		{
			if( crackerEffect.isPlaying == false )
			{
				crackerEffect.Play();
				// Plays two cracker sounds 0.25s apart for the single particle burst.
				for( int i = 0; i < 2; ++i )
				{
					StartCoroutine( _PlayCrackerSE( i * 0.25f ) );
				}
			}
			if( confettiEffect[0].isPlaying == false )
			{
				confettiEffect[0].Play();
			}
		}
	}

    /// <summary>
    /// スキップ処理
    /// </summary>
    private void SkipProduction()
    {
        //紙吹雪を止める
        for (int i = 0; i < confettiEffect.Length; ++i)
        {
            // Only confetti that is still playing is switched to non-looping, so it winds down.
            if (confettiEffect[i].isPlaying == true)
            {
                confettiEffect[i].loop = false;
            }
        }
        // Makes sure the first confetti system still plays even if the skip came before the
        // crackers started it.
        if (confettiEffect[0].isPlaying == false)
        {
            confettiEffect[0].Play();
        }

        // Clearing the flag stops Update's countdown and makes any pending cracker coroutine do
        // nothing.
        isInProduction = false;
        fireWorksManager.enabled = false;
    }

    IEnumerator _PlayCrackerSE( float _waitTime )
	{
		yield return new WaitForSeconds( _waitTime );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.CRACKER, false, 0f, 1f, 1f );
	}

	IEnumerator _PlayAppearResultSE( float _waitTime )
	{
		yield return new WaitForSeconds( _waitTime );
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.APPEAR_RESULT, false, 0f, 1f, 1f );
	}

	//------------------------------------------------------------
	// 機　能：表示する結果のアンカー番号を返す処理
	// 引　数：なし
	// 戻り値：アンカー番号
	//------------------------------------------------------------
	int GetResultAnchorNo()
	{
        // Maps 2, 3 and 4 players to 0, 1 and 2. This is the shared index into resultAnchor,
        // playerNo, rankTex and playerShowEffect, so at least two players are required.
        return SingletonCustom<Challenge_PlayerManager>.Instance.GetPlayerNum()-2;
	}

	//============================================================
	// 構　造　体
	//============================================================
	[System.Serializable]
	public struct EffectList
	{
		/// <summary>
		/// Wraps an array so the inspector can edit a list of arrays, since Unity does not
		/// serialize jagged arrays directly.
		/// </summary>
		public ParticleSystem[] effect;
	}

	[System.Serializable]
	public struct SpriteList
	{
		public tk2dSpriteController[] sprite;
	}
}
