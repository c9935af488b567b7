/*
 * Party-mode area picker. On enable it reads the area count for the current challenge type and
 * lays out one scroll anchor per area, plus a trailing coming-soon page. It reuses three page
 * objects placed at the current area and its two neighbours. Each frame it blocks scrolling under
 * dialogs, toggles the arrow buttons and shows points; when the scroll anchor changes it
 * repositions and refills the three pages. Choosing a stage stores the area and stage number in
 * Challenge_Data and moves to the challenge screen, while the type button flips between battle and
 * coop.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene_PartyModeSelect : MonoBehaviour {
	
	/* メンバ変数 */

	/// <summary>
	/// パーティタイプ
	/// </summary>
	[Header("パーティタイプ"), SerializeField]
	private tk2dSpriteController	partyType		= null;

	/// <summary>
	/// スクロールマネージャー
	/// </summary>
	[Header("スクロールマネージャー"), SerializeField]
	private ScrollManager			scrollManager	= null;

	/// <summary>
	/// ComingSoonページ
	/// </summary>
	[Header("ComingSoonページ"), SerializeField]
	private Transform				comingSoonPage	= null;

	// 固定値
	private Vector3[]				autoScrollAnchorPos	= null;
	/// <summary>
	/// pageNum is areaNum + 1: one page per area, plus the coming-soon page at index areaNum.
	/// </summary>
	private int						pageNum				= 0;
	private int						areaNum				= 0;

	// ページ移動ボタン
	[Header("ページ左移動ボタン"), SerializeField]
	private GameObject[]			pageLeftMoveBtn		= null;
	[Header("ページ右移動ボタン"), SerializeField]
	private GameObject[]			pageRightMoveBtn	= null;

	[SerializeField, Header("ヘルプダイアログ")]
	private GameObject				helpDialog		= null;

	// 所持ポイント表示
	[SerializeField, Header("所持ポイント表示")]
	private NumberSpriteManager		havePoint		= null;

	// モードチェンジボタン
	[Header("タイプ切り替えボタン"), SerializeField]
	private tk2dButtonController	typeChangeBtn	= null;

	// ページ番号
	private int						nowPageNo		= 0;

	[SerializeField, Header("エリア番号")]
	private TextMesh				areaNoText		= null;

	/// <summary>
	/// Pool of three pages reused as the scroll moves; slot i shows area nowPageNo + i - 1.
	/// </summary>
	private List<PartyModeSelectPage> selectPageList = new List<PartyModeSelectPage>();

	private float PAGE_WIDTH = 750f;

	private bool		isInitCreatePage	= false;

	private Challenge_Data.ChallengeType nowType = Challenge_Data.ChallengeType.PARTY_MODE_BATTLE;

	
	/* メソッド */
	
	private void OnEnable() {

		// エリア番号
		areaNum = SingletonCustom<Challenge_StageList>.Instance.AreaNum(Challenge_Data.GetChallengeTye());

		// ページ
		pageNum = areaNum + 1;

		// ComingSoonページ
		comingSoonPage.SetLocalPositionX(PAGE_WIDTH*areaNum);

		// Anchors run from 0 to -PAGE_WIDTH*areaNum, which puts the coming-soon page last. For
		// example, 4 areas give anchors 0, -750, -1500, -2250 and -3000.
		scrollManager.SetEndAnchorPos(-PAGE_WIDTH*areaNum, 0, 0);

		// ページサイズに合わせてアンカーを作成
		autoScrollAnchorPos = new Vector3[pageNum];
		for (int i = 0; i < autoScrollAnchorPos.Length; ++i)
			autoScrollAnchorPos[i].x = -(PAGE_WIDTH * i);
		scrollManager.SetAutoScrollAnchor(autoScrollAnchorPos);

		// Switching between battle and coop resets the scroll to the first area; re-entering with
		// the same type keeps the previous position.
		if(nowType != Challenge_Data.GetChallengeTye()){
			nowType = Challenge_Data.GetChallengeTye();
			scrollManager.MovePos(0);
		}

		nowPageNo = scrollManager.GetNowAnchorNo();
		for(int i = 0; i < 3; ++i){
			// Pages are instantiated only while the pool holds fewer than three, so later enables
			// reuse the existing ones.
			if(selectPageList.Count <= i){
				selectPageList.Add(Instantiate(
					(Resources.Load("Page/PartyModeSelectPage") as GameObject).GetComponent<PartyModeSelectPage>(),
					scrollManager.GetScrollObj().position + new Vector3(PAGE_WIDTH*(i-1), 0, 0), Quaternion.identity) as PartyModeSelectPage);
				
				// 親を代入
				selectPageList[i].transform.parent = scrollManager.GetScrollObj();
			}
			// A slot whose area falls outside 0..areaNum-1 is hidden. Examples are slot 0 while on
			// area 0, or slots 1 and 2 on the coming-soon page.
			selectPageList[i].gameObject.SetActive(IsActivePage(i));
			if(IsActivePage(i)){
				selectPageList[i].SetPageData(GetAreaNo(i), ClickButton);
			}
		}

		switch(Challenge_Data.GetChallengeTye()){
		case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE:
			// Texture names are switched by replacing the "coop" and "vs" substrings. The type
			// button shows the other mode's texture, which is the mode it switches to.
			partyType.TextureName = partyType.TextureName.Replace("coop", "vs");
			typeChangeBtn.TextureName = "party_mode_coop";
			break;
		case Challenge_Data.ChallengeType.PARTY_MODE_COOP:
			partyType.TextureName = partyType.TextureName.Replace("vs", "coop");
			typeChangeBtn.TextureName = "party_mode_vs";
			break;
		}
		
		// バナーを表示
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
		AdManager.Instance.ShowInterstitial(0);

		// The label is one-based with full-width digits; for example, nowPageNo 2 gives エリア３.
		areaNoText.text = "エリア" + StringWidthConverter.ConvertToFullWidth((nowPageNo + 1).ToString());

		// 曲を初期化
		if(SingletonCustom<SceneManager>.Instance.CheckPastScene(SceneManager.SCENE_TYPE.CHALLENGE)){
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.TITLE, true, 0, 0.5f, 1);
		}
	}

	void Update () {

		// ドラッグの開始
		scrollManager.SetDisableFlg(SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog() || helpDialog.activeSelf ||
			SingletonCustom<PointGetManager>.Instance.IsOpenDialog());

		// Only element 0 of each arrow array is toggled. Left hides on the first anchor, and right
		// hides on the last one (pageNum-1, the coming-soon page).
		for(int i = 0; i < pageLeftMoveBtn.Length; ++i){
			if(i == 0){
				pageLeftMoveBtn[i].SetActive((scrollManager.GetNowAnchorNo() != 0));
			}
		}
		for(int i = 0; i < pageRightMoveBtn.Length; ++i){
			if(i == 0){
				pageRightMoveBtn[i].SetActive((scrollManager.GetNowAnchorNo() != pageNum-1));
			}
		}

		// 所持ポイント
		havePoint.SetNumber(GameSaveData.GetEraserPoint().ToString(), -1f, NumberSpriteManager.FONT_TYPE.MAX);

		// This block runs only when the scroll settles on a new anchor. On the coming-soon page
		// (nowPageNo == areaNum) the area label is cleared.
		if(nowPageNo != scrollManager.GetNowAnchorNo()){
			nowPageNo = scrollManager.GetNowAnchorNo();
			areaNoText.text = "エリア" + StringWidthConverter.ConvertToFullWidth((nowPageNo+1).ToString());
			if(nowPageNo == areaNum)
				areaNoText.text = string.Empty;

			for(int i = 0; i < selectPageList.Count; ++i){
				selectPageList[i].gameObject.SetActive(IsActivePage(i));
				if(selectPageList[i].gameObject.activeSelf){
					// Local X of area n is n * PAGE_WIDTH, which mirrors scroll anchor n at -n *
					// PAGE_WIDTH.
					selectPageList[i].transform.SetLocalPositionX(GetAreaNo(i) * PAGE_WIDTH);
					selectPageList[i].SetPageNo(GetAreaNo(i));
				}
			}
		}

		// フェード中はボタンを押せなく
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg()) { return; }

		if (Input.GetKeyDown(KeyCode.Escape)) {
			ClickReturnButton();
			return;
		}
	}

	/// <summary>
	/// 現在のページ番号を取得
	/// </summary>
	private int GetAreaNo(int _partsNo){
		// Slots 0, 1 and 2 map to the previous, current and next area; for example, nowPageNo 3
		// gives 2, 3 and 4.
		return nowPageNo + (_partsNo-1);
	}

	/// <summary>
	/// ページが表示状態にあるか調べる
	/// </summary>
	private bool IsActivePage(int _partsNo){
		// Valid areas are 0 to areaNum-1. areaNum itself is the coming-soon page and gets no
		// buttons.
		return GetAreaNo(_partsNo) >= 0 && GetAreaNo(_partsNo) < areaNum;
	}

	/// <summary>
	/// ボタンを押した処理
	/// </summary>
	public void ClickButton(int _buttonNo) {
		// 押せなかったら帰る
		if (IsButtonActive() == false) { return; }

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.CHALLENGE, LoadingManager.FADE_TYPE.OUT);

		// The area number is taken from the scroll anchor at click time, not from the page that
		// raised the callback.
		Challenge_Data.SetSelectChallengeAreaNo(scrollManager.GetNowAnchorNo());
		Challenge_Data.SetSelectChallengeNo(_buttonNo);
	}

	/// <summary>
	/// エリア切り替えボタン
	/// </summary>
	public void ClickLeftArrowButton(){
		// 押せなかったら帰る
		if(IsButtonActive() == false) return;

		// 移動
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() -1);
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}
	/// <summary>
	/// エリア切り替えボタン
	/// </summary>
	public void ClickRightArrowButton(){
		// 押せなかったら帰る
		if(IsButtonActive() == false) return;

		// 移動
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() +1);
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}
	/// <summary>
	/// エリア切り替えボタン
	/// </summary>
	public void ClickLeftArrowDButton(){
		// 押せなかったら帰る
		if(IsButtonActive() == false) return;

		// 移動
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() -5);
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}
	/// <summary>
	/// エリア切り替えボタン
	/// </summary>
	public void ClickRightArrowDButton(){
		// 押せなかったら帰る
		if(IsButtonActive() == false) return;

		// 移動
		scrollManager.ForcingMove(scrollManager.GetNowAnchorNo() +5);
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	public void ClickReturnButton() {
		// 押せなかったら帰る
		if (IsButtonActive() == false) { return; }

		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.TITLE, LoadingManager.FADE_TYPE.OUT);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}

	/// <summary>
	/// 切り替えボタン
	/// </summary>
	public void ClickTypeChangeButton(){
		// 押せなかったら帰る
		if (IsButtonActive() == false) { return; }

		// タイプを変更
		switch(Challenge_Data.GetChallengeTye()){
		case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE:
			Challenge_Data.SetChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_COOP);
			break;
		case Challenge_Data.ChallengeType.PARTY_MODE_COOP:
			Challenge_Data.SetChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE);
			break;
		}

		// ヘルプをまだ見てない上に、バトルモードだったら見る
		if(Scene_Title.IsFirstSelectMode(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT)){
			TypeChangingHelpCallBack();
		}
		else{
			Scene_Title.SetFirstSelectMode(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, true);
			SingletonCustom<HelpDialog>.Instance.Open(!Challenge_Data.CheckChallengeType(Challenge_Data.ChallengeType.PARTY_MODE_BATTLE) ? HelpDialog.HelpType.SCHOOL_MODE_BATTLE : HelpDialog.HelpType.SCHOOL_MODE_COOP, TypeChangingHelpCallBack, false, SceneManager.SCENE_TYPE.TITLE);
		}
		
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false);
	}

	/// <summary>
	/// タイプチェンジ後ヘルプダイアログのコールバック
	/// </summary>
	void TypeChangingHelpCallBack() {
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.PARTY_MODE_SELECT, LoadingManager.FADE_TYPE.OUT);
	}

	/// <summary>
	/// ボタンが押せるか取得
	/// </summary>
	private bool IsButtonActive() {
		// Buttons are refused during a fade or once the scroll has moved 50 or more, so a drag
		// that ends over a button does not count as a click.
		return !(SingletonCustom<SceneManager>.Instance.GetFadeFlg() || (scrollManager.GetScrollLength() >= 50));
	}
}
