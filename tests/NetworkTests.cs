// GoEraser's server jobs through NiftyNetwork and the local data store, and AdManager's ads and sharing on the stand-ins.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NCMB;
using UnityEngine;
using Xunit;

public class NetworkTests : EngineTest
{
	NiftyNetwork.ReturnData mData;

	// 通信を呼んで、コールバックまでフレームを回す
	NiftyNetwork.ReturnData Call(System.Action<NiftyNetwork.CallBackData> _call)
	{
		mData = default(NiftyNetwork.ReturnData);
		mData.result = (NiftyNetwork.RESULT)(-1);
		_call(_data => mData = _data);
		for (int i = 0; i < 300 && (int)mData.result == -1; i++) Engine.Step();
		return mData;
	}

	[Fact]
	public void TheGoEraserButtonFetchesTheDaysCourseAndOpensTheScene()
	{
		GameSaveData.SetKeshigomukunUserName("けしごむ");
		Scene_Title.SetFirstSelectMode(SceneManager.SCENE_TYPE.GO_ERASER_MODE, true);
		Boot(120);
		Object.FindObjectOfType<Scene_Title>().ClickGoEraserButton();
		Engine.Run(120);
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.GO_ERASER_MODE));
		int[] stages = GameSaveData.GetGoEraserStageData();
		Assert.Equal(5, stages.Length);	// 初期データの challengeLength
		Assert.Equal(5, new HashSet<int>(stages).Count);

		NiftyNetwork.ReturnData again = Call(_back => SingletonCustom<NiftyNetwork>.Instance.CallPlayChallenge(_back));
		Assert.Equal(NiftyNetwork.RESULT.SUCCESS, again.result);
		Assert.Equal(stages, again.challengeStage.stageData);	// 同じ日は同じコース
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
		Assert.Equal(new[] { "rival", network.GetUserId() }, System.Array.ConvertAll(ranks, _r => _r.userId));
		Assert.Equal(2, ranks[1].num);
		Assert.Equal("01:23.45", ranks[1].record);
		Assert.Equal(2, ranks[1].eraser);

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
		GameSaveData.SetKeshigomukunUserName("けしごむ");
		Scene_Title.SetFirstSelectMode(SceneManager.SCENE_TYPE.GO_ERASER_MODE, true);
		Boot(120);
		NiftyNetwork network = SingletonCustom<NiftyNetwork>.Instance;
		typeof(NiftyNetwork).GetField("debugError", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(network, true);
		Assert.Equal(NiftyNetwork.RESULT.FALSE, Call(_back => network.CallPlayChallenge(_back)).result);

		Object.FindObjectOfType<Scene_Title>().ClickGoEraserButton();
		Engine.Run(120);
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.TITLE));
		Assert.True(SingletonCustom<Tk2dDialogManager>.Instance.IsOpenDialog());
		Assert.Equal("通信に失敗しました", SingletonCustom<Tk2dDialogManager>.Instance.mDialogCenterText.text);
	}

	[Fact]
	public void ASceneChangeHidesTheAdsWithoutError()
	{
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		Boot(120);
		AdManager.Instance.ShowNativeAd(true);
		Assert.True(AdManager.Instance.nativeResultAd.gameObject.activeSelf);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SCENE_TYPE.SCHOOL_SERIES);
		Engine.Run(120);
		Assert.True(SingletonCustom<SceneManager>.Instance.CheckNowScene(SceneManager.SCENE_TYPE.SCHOOL_SERIES));
		Assert.False(AdManager.Instance.nativeResultAd.gameObject.activeSelf);
		Assert.DoesNotContain("exception logged", output.ToString());
	}

	[Fact]
	public void AVideoAdWithNoVideoShowsTheNoVideoDialogAndGrantsNoContinue()
	{
		Boot(120);
		bool granted = false;
		AdManager.Instance.PlayVideoAd(true, () => granted = true);
		Engine.Run(120);
		Assert.False(granted);
		Assert.True(AdManager.Instance.mDialogObj.activeSelf);
		Assert.Equal(new Vector3(1f, 1f, 1f), AdManager.Instance.mDialogObj.transform.localScale);
	}

	[Fact]
	public void TheLineShareOpensTheEscapedUrl()
	{
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		Boot(120);
		GoEraserResultManager result = Object.Instantiate(Resources.Load<GoEraserResultManager>("GoEraserResult"));
		result.ClickLineButton();
		string url = output.ToString().Split("[engine] OpenURL ")[1].Split('\n')[0];
		Assert.StartsWith("http://line.naver.jp/R/msg/text/?%e3%83%91%e3%83%bc", url);	// パー
		Assert.Contains("%0a%0a%e3%82%a2%e3%83%97%e3%83%aaURL+%3a+https%3a%2f%2fplay.google.com%2fstore", url);
		Assert.Equal(-1, url.IndexOf(' '));
	}
}
