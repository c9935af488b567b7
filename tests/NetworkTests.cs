// GoEraser's server jobs through NiftyNetwork and the local data store, and AdManager's ads and sharing on the stand-ins.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NCMB;
using UnityEngine;
using Xunit;

public class NetworkTests : EngineTest
{
	/// <summary>
	/// Written by the callback that Call passes in; Call sets its result to -1 before each request
	/// so the wait loop can tell when an answer has come.
	/// </summary>
	NiftyNetwork.ReturnData mData;

	// 通信を呼んで、コールバックまでフレームを回す
	NiftyNetwork.ReturnData Call(System.Action<NiftyNetwork.CallBackData> _call)
	{
		mData = default(NiftyNetwork.ReturnData);
		mData.result = (NiftyNetwork.RESULT)(-1);
		_call(_data => mData = _data);
		// Waits at most 300 frames; if no answer comes, the result is still -1.
		for (int i = 0; i < 300 && (int)mData.result == -1; i++) Engine.Step();
		return mData;
	}

	// 名前を付け、ゴーイレイサーの遊び方は見た後で起動する
	static void BootNamed()
	{
		GameSaveData.SetKeshigomukunUserName("けしごむ");
		// With a name already set and the GoEraser help marked as seen, the GoEraser button goes
		// straight to fetching the course.
		Scene_Title.SetFirstSelectMode(SceneManager.SCENE_TYPE.GO_ERASER_MODE, true);
		Boot(120);
	}

	[Fact]
	public void TheGoEraserButtonFetchesTheDaysCourseAndOpensTheScene()
	{
		BootNamed();
		Object.FindObjectOfType<Scene_Title>().ClickGoEraserButton();
		Engine.Run(120);
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.GO_ERASER_MODE));
		int[] stages = GameSaveData.GetGoEraserStageData();
		Assert.Equal(5, stages.Length);	// 初期データの challengeLength
		// Five stage numbers, all different, since a set of them still holds five.
		Assert.Equal(5, new HashSet<int>(stages).Count);

		NiftyNetwork.ReturnData again = Call(_back => SingletonCustom<NiftyNetwork>.Instance.CallPlayChallenge(_back));
		Assert.Equal(NiftyNetwork.RESULT.SUCCESS, again.result);
		// A second request on the same day returns the same stage list, in the same order.
		Assert.Equal(stages, again.challengeStage.stageData);	// 同じ日は同じコース
	}

	[Fact]
	public void WithANoticeOnTheServerTheGoEraserButtonStillFetchesTheCourse()
	{
		// Written before Boot, so the store starts with a ServerData row that has a version, a
		// status and a message; the button must still fetch five stages.
		File.WriteAllText("NCMBDataStore.json", "{\"ServerData\": [{\"android_version\": 2, \"android_status\": 1, \"android_message\": \"お知らせ\", \"challengeLength\": 5}]}");
		BootNamed();
		Object.FindObjectOfType<Scene_Title>().ClickGoEraserButton();
		Engine.Run(120);
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.GO_ERASER_MODE));
		Assert.Equal(5, GameSaveData.GetGoEraserStageData().Length);
	}

	[Fact]
	public void TheDaysCourseIsFlickedToTheGoalAndTheResultSendsTheTimeThatTheRankingLists()
	{
		BootNamed();
		Object.FindObjectOfType<Scene_Title>().ClickGoEraserButton();
		Engine.Run(120);
		int[] stages = GameSaveData.GetGoEraserStageData();
		// At first only the start and the first two groups are built, named from the day's list;
		// for example, stage 7 gives "StageGroup_7(Clone)".
		Assert.Equal(new[] { "GoEraserStartStage(Clone)", "StageGroup_" + stages[0] + "(Clone)", "StageGroup_" + stages[1] + "(Clone)" },
			System.Array.ConvertAll(Object.FindObjectsOfType<GoEraserStageObject>(), _s => _s.name));
		Engine.Run(480);	// 開始の演出

		// 番の消しゴムを下へ引いて離す (奥 +z へ飛ぶ)。ゴールのステージに入った消しゴムはゴール
		GoEraserPlayerManager players = SingletonCustom<GoEraserPlayerManager>.Instance;
		// At most 40 flicks, each followed by 200 frames to settle, until the players' manager
		// reports the game's end.
		for (int n = 0; n < 40 && !players.GetGameEndFlg(); n++)
		{
			// 200 pixels down from (320, 568), so the piece whose turn it is flies back toward the
			// goal.
			Drag(new Vector2(320, 568), new Vector2(320, 368));
			Engine.Run(200);
		}
		Assert.True(players.IsGoal(0) && players.IsGoal(1));
		// The fireworks are parented to the goal stage, which shows where the finish happened.
		Assert.Equal("GoEraserGoalStage(Clone)", Object.FindObjectOfType<FireWorksManager>().transform.parent.name);

		// クリアの演出の後に記録を送り、ダイアログを閉じると結果画面。そのランキングに今日の記録が載る
		Engine.Run(320);
		Tk2dDialogManager dialogs = SingletonCustom<Tk2dDialogManager>.Instance;
		Assert.StartsWith("新記録達成！", dialogs.mDialogCenterText.text);
		// Tapping the dialog closes it and leads on to the result screen.
		dialogs.mDialogWholeButton.SendMessage("OnMouseUpAsButton");
		Engine.Run(60);
		Object.FindObjectOfType<GoEraserResultManager>().ClickGoEraserRankingButton();
		Engine.Run(120);
		Transform row = Object.FindObjectOfType<GoEraserRanking>().GetComponentInChildren<InfiniteScroll>().transform.Find("0");
		// Row 0 shows the same time text that the players' manager gives, ranked 1.
		Assert.Equal(players.GetNowTime(), row.Find("mDate").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("1", row.Find("mRank").GetComponent<UnityEngine.UI.Text>().text);
		AssertNoException();
	}

	[Fact]
	public void AnEraserFlickedOffTheSideOfTheCourseDropsAndTheContinueIsOffered()
	{
		BootNamed();
		Object.FindObjectOfType<Scene_Title>().ClickGoEraserButton();
		Engine.Run(600);
		// Pulling 200 pixels right throws the piece left, off the side of the course.
		Drag(new Vector2(320, 568), new Vector2(520, 568));	// 左へ
		Engine.Run(600);
		Assert.True(SingletonCustom<GoEraserPlayerManager>.Instance.GetEraser(0).IsDrop());
		Assert.EndsWith("コンティニューしますか？", SingletonCustom<Tk2dDialogManager>.Instance.mDialogText.text);
		AssertNoException();
	}

	[Fact]
	public void TheRankedTimeIsTheTimeTheScreenShows()
	{
		BootNamed();
		Object.FindObjectOfType<Scene_Title>().ClickGoEraserButton();
		Engine.Run(600);
		// 1.14 秒で止まった時計で、二人ともゴールする。送る記録は画面と同じ (1.14 を AddSeconds すると 1.13 になる)
		typeof(Scene_GoEraser).GetField("stopWatch", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Object.FindObjectOfType<Scene_GoEraser>(), new StopWatchWithOffset(System.TimeSpan.FromSeconds(1.1423)));
		GoEraserPlayerManager players = SingletonCustom<GoEraserPlayerManager>.Instance;
		players.SetGoalFlg(0, true);
		players.SetGoalFlg(1, true);
		players.SetGameEndFlg(true);
		Engine.Run(400);
		Assert.Equal("00:01.14", players.GetNowTime());
		// The record stored on the server matches the screen's 00:01.14, read back from the day's
		// ranking.
		Assert.Equal("00:01.14", Call(_back => SingletonCustom<NiftyNetwork>.Instance.CallGetChallengeRank(true, _back)).challengeRank.rankArray[0].record);
	}

	[Fact]
	public void ANewPlayerTypesANameThatLosesItsListedWordAndTheCourseOpens()
	{
		StringWriter output = new StringWriter();
		// Each line is a frame and a command: send delivers a message to a named object, type
		// fills the input field, dump writes the scene to output. Frame 380 types two full-width
		// spaces.
		Program.Run(700, new[] { "150 send Scene_Title(Clone) ClickGoEraserButton", "210 send HelpDialog ClickOkButton",
			"300 send rankingEntryManager ClickOkButton", "340 dump", "360 send mDialogWholeButton OnMouseUpAsButton",
			"380 type mInputField 　　", "390 send rankingEntryManager ClickOkButton", "430 dump", "450 send mDialogWholeButton OnMouseUpAsButton",
			"500 type mInputField けし馬鹿ごむ", "510 send rankingEntryManager ClickOkButton" }, output);
		Assert.Contains("mDialogCenterText [TextMesh \"文字を入力", output.ToString());	// 空の名前は断られる
		Assert.Contains("mDialogCenterText [TextMesh \"空白文字以外を", output.ToString());	// 全角の空白だけの名前も
		// As the expected value shows, the two full-width spaces typed earlier stay in front and
		// the listed word is dropped from the last input, leaving けしごむ after them.
		Assert.Equal("　　けしごむ", GameSaveData.GetKeshigomukunUserName());
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.GO_ERASER_MODE));
	}

	[Fact]
	public void TheCourseTimeShownMatchesTheFramesPlayed()
	{
		GameSaveData.SetKeshigomukunUserName("けしごむ");
		Scene_Title.SetFirstSelectMode(SceneManager.SCENE_TYPE.GO_ERASER_MODE, true);
		StringWriter output = new StringWriter();
		// 804 フレームに飛ばして 60 フレーム (1 秒) 後の時計
		Program.Run(864, new[] { "150 send Scene_Title(Clone) ClickGoEraserButton", "800 touch down 320 568", "802 touch move 320 368", "804 touch up 320 368", "864 dump" }, output);
		// Takes the eight characters after the time text's label in the dump, in mm:ss.ff form.
		string shown = output.ToString().Split("nowTimeText [TextMesh \"")[1].Substring(0, 8);
		Assert.InRange(System.TimeSpan.ParseExact(shown, @"mm\:ss\.ff", null).TotalSeconds, 0.9, 1.1);
	}

	[Fact]
	public void WithTheStoreFailingTheRankingsRetryDialogsYesRetriesAndNoCloses()
	{
		File.WriteAllText("NCMBDataStore.json", "壊れたファイル");	// 読めないストア: 通信はどれも失敗する
		Boot(120);
		Object.FindObjectOfType<Scene_Title>().ClickGoEraserRankingButton();
		Engine.Run(120);
		Tk2dDialogManager dialogs = SingletonCustom<Tk2dDialogManager>.Instance;
		Assert.EndsWith("再通信しますか?", dialogs.mDialogText.text);
		// DialogButton0 is yes, which asks the broken store again.
		GameObject.Find("DialogButton0").SendMessage("ClickButton");	// はい: もう一度取りに行き、また失敗する
		Engine.Run(120);
		// Splitting on 通信失敗 gives one more piece than there are matches: two failures, the first
		// fetch and the retry.
		Assert.Equal(2, mLog.ToString().Split("通信失敗").Length - 1);
		Assert.True(dialogs.IsOpenDialog());
		GameObject.Find("DialogButton1").SendMessage("ClickButton");	// いいえ: ランキングを閉じる
		Engine.Run(60);
		Assert.False(dialogs.IsOpenDialog());
		Assert.Null(Object.FindObjectOfType<GoEraserRanking>());
	}

	[Fact]
	public void ThePrivacyPolicyOpensOnceTheRankingsRowsAreIn()
	{
		Boot(120);
		Object.FindObjectOfType<Scene_Title>().ClickGoEraserRankingButton();
		Engine.Run(120);
		Object.FindObjectOfType<GoEraserRanking>().SendMessage("ClickPrivacyPolicyButton");
		// Once the ranking rows are in, the button opens the policy page, which shows up as an
		// OpenURL line in the log.
		Assert.Contains("[engine] OpenURL https://mb.api.cloud.nifty.com/", mLog.ToString());
	}

	[Fact]
	public void ASentTimeIsRankedAndABetterTimeReplacesIt()
	{
		Boot(120);
		NiftyNetwork network = SingletonCustom<NiftyNetwork>.Instance;
		Call(_back => network.CallPlayChallenge(_back));
		// ライバルの今日の記録
		int day = network.GetClock().Day;
		NCMBObject rival = new NCMBObject("ChallengeRanking");
		rival["userId"] = "rival";
		rival["userName"] = "ライバル";
		rival["month"] = network.GetClock().ToString("yyyy/MM");
		rival[day + "days"] = "01:00.00";
		rival[day + "time"] = network.GetClock();
		rival[day + "eraser"] = 0;
		rival["ban"] = false;
		rival.SaveAsync(_e => {});

		Assert.Equal(NiftyNetwork.RESULT.SUCCESS, Call(_back => network.CallSendChallengeRank("けしごむ", "01:23.45", 2, _back)).result);
		NiftyNetwork.RankData[] ranks = Call(_back => network.CallGetChallengeRank(true, _back)).challengeRank.rankArray;
		// The rival's 01:00.00 sorts ahead of 01:23.45, so our row is second with num 2.
		Assert.Equal(new[] { "rival", network.GetUserId() }, System.Array.ConvertAll(ranks, _r => _r.userId));
		Assert.Equal(2, ranks[1].num);
		Assert.Equal("01:23.45", ranks[1].record);
		Assert.Equal(2, ranks[1].eraser);

		// 00:58.10 beats the rival, so our row replaces its old time and moves to first; the row
		// count stays at 2.
		Call(_back => network.CallSendChallengeRank("けしごむ", "00:58.10", 2, _back));
		ranks = Call(_back => network.CallGetChallengeRank(true, _back)).challengeRank.rankArray;
		Assert.Equal(2, ranks.Length);	// 行は増えず、記録が置き換わる
		Assert.Equal(network.GetUserId(), ranks[0].userId);
		Assert.Equal(1, ranks[0].num);
		Assert.Equal("00:58.10", ranks[0].record);
	}

	[Fact]
	public void WithDebugErrorTheCourseFailsAndTheTitleShowsItsError()
	{
		BootNamed();
		NiftyNetwork network = SingletonCustom<NiftyNetwork>.Instance;
		// debugError is private and is set by reflection; with it on, the challenge request
		// answers FALSE.
		typeof(NiftyNetwork).GetField("debugError", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(network, true);
		Assert.Equal(NiftyNetwork.RESULT.FALSE, Call(_back => network.CallPlayChallenge(_back)).result);

		Object.FindObjectOfType<Scene_Title>().ClickGoEraserButton();
		Engine.Run(120);
		// The failed fetch keeps the title scene and opens a dialog with the failure text.
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
		Assert.True(SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog());
		Assert.Equal("通信に失敗しました", SingletonCustom<Tk2dDialogManager>.Instance.mDialogCenterText.text);
	}

	[Fact]
	public void ASceneChangeHidesTheAdsWithoutError()
	{
		Boot(120);
		AdManager.Instance.ShowNativeAd(true);
		Assert.True(AdManager.Instance.nativeResultAd.gameObject.activeSelf);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.SCHOOL_SERIES);
		Engine.Run(120);
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.SCHOOL_SERIES));
		// The scene change hides the native ad that was shown just before.
		Assert.False(AdManager.Instance.nativeResultAd.gameObject.activeSelf);
		AssertNoException();
	}

	[Fact]
	public void AVideoAdWithNoVideoShowsTheNoVideoDialogAndGrantsNoContinue()
	{
		Boot(120);
		bool granted = false;
		AdManager.Instance.PlayVideoAd(true, () => granted = true);
		Engine.Run(120);
		// With no video the reward callback never runs, so no continue is granted, and the
		// no-video dialog is open at full scale.
		Assert.False(granted);
		Assert.True(AdManager.Instance.mDialogObj.activeSelf);
		Assert.Equal(new Vector3(1f, 1f, 1f), AdManager.Instance.mDialogObj.transform.localScale);
	}

	[Fact]
	public void TheLineShareOpensTheEscapedUrl()
	{
		Boot(120);
		// The result screen is loaded from Resources on its own, without playing a course.
		GoEraserResultManager result = Object.Instantiate(Resources.Load<GoEraserResultManager>("GoEraserResult"));
		result.ClickLineButton();
		// Takes the text after the first OpenURL in the log, up to the end of that line.
		string url = mLog.ToString().Split("[engine] OpenURL ")[1].Split('\n')[0];
		Assert.StartsWith("http://line.naver.jp/R/msg/text/?%e3%83%91%e3%83%bc", url);	// パー
		// The message is escaped in lower case, with newlines as %0a, colons as %3a, slashes as
		// %2f and spaces as +, so the URL must contain no plain space.
		Assert.Contains("%0a%0a%e3%82%a2%e3%83%97%e3%83%aaURL+%3a+https%3a%2f%2fplay.google.com%2fstore", url);
		Assert.Equal(-1, url.IndexOf(' '));
	}
}
