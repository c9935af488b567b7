// The outside libraries as the project uses them: iTween tweens and callbacks, a tk2dButton tap, InfiniteScroll rows.
using UnityEngine;
using Xunit;

public class LibraryTests : EngineTest
{
	// 送られたメッセージを数える (対象の GameObject に付ける)
	class Calls : MonoBehaviour
	{
		public int mOpenComplete;
		public int mShakeEnd;
		void OpenComplete() { mOpenComplete++; }
		void SchoolSeriesButtonShakeEnd() { mShakeEnd++; }
	}

	[Fact]
	public void TheHelpDialogScalesOpenAndCallsBackOnce()
	{
		Boot(120);
		HelpDialog help = SingletonCustom<HelpDialog>.Instance;
		Calls calls = help.gameObject.AddComponent<Calls>();
		Object.FindObjectOfType<Scene_Title>().ClickGoEraserButton();	// 初めてのゴーイレイサーはヘルプを開く
		Transform dialog = help.transform.Find("mDialog");
		// Before any frame runs the dialog's x scale is still 0, so the growth checked later comes
		// from the tween.
		Assert.Equal(0f, dialog.localScale.x);
		Engine.Run(15);
		// Fifteen frames in, the scale tween is still running and the buttons stay off until it
		// completes.
		Assert.False(help.IsBtnActive());
		Engine.Run(60);
		Assert.Equal(new Vector3(1f, 1f, 1f), dialog.localScale);
		Assert.True(help.IsBtnActive());
		// Exactly one callback, so a tween that completed twice would fail here.
		Assert.Equal(1, calls.mOpenComplete);
	}

	[Fact]
	public void TheTitlesLoopingShakeCallsBackEveryCycle()
	{
		Boot(1);
		Calls calls = null;
		// The title may not exist in the first frames, so Calls is attached once it appears and
		// stepping goes on until the first shake callback or 600 frames.
		for (int i = 0; i < 600 && (calls == null || calls.mShakeEnd == 0); i++)
		{
			Scene_Title title = Object.FindObjectOfType<Scene_Title>();
			if (calls == null && title != null) calls = title.gameObject.AddComponent<Calls>();
			Engine.Step();
		}
		Assert.Equal(1, calls.mShakeEnd);
		// At 60 frames a second a cycle is 240 frames: 230 after the first callback gives no
		// second one, 250 does, and 240 more bring the third.
		Engine.Run(230);	// 1 周 = 待ち 3 秒 + 揺れ 1 秒
		Assert.Equal(1, calls.mShakeEnd);
		Engine.Run(20);
		Assert.Equal(2, calls.mShakeEnd);
		Engine.Run(240);
		Assert.Equal(3, calls.mShakeEnd);
	}

	[Fact]
	public void ATapOnTheDialogsButtonReachesItsTarget()
	{
		Boot(120);
		Tk2dDialogManager dialogs = SingletonCustom<Tk2dDialogManager>.Instance;
		dialogs.OpenDialog("新しいバージョンがあります", Object.FindObjectOfType<Scene_Title>().gameObject, "ToStore");
		Engine.Run(40);
		dialogs.mDialogWholeButton.SendMessage("OnMouseUpAsButton");	// start の send と同じタップ
		Engine.Run(60);
		// The tap runs ToStore on the title object, which opens the store page and leaves an
		// OpenURL line in the engine log.
		Assert.Contains("[engine] OpenURL market://details?id=", mLog.ToString());
		Assert.False(dialogs.IsOpenDialog());
	}

	[Fact]
	public void TheRankingListFillsItsRowsOnceTheDataArrives()
	{
		Boot(120);
		NiftyNetwork network = SingletonCustom<NiftyNetwork>.Instance;
		// Each server call gets 120 frames before the next one; the callbacks are ignored, and the
		// result is read only through the ranking screen.
		network.CallPlayChallenge(_data => {});
		Engine.Run(120);
		network.CallSendChallengeRank("けしごむ", "01:23.45", 2, _data => {});
		Engine.Run(120);
		Object.FindObjectOfType<Scene_Title>().ClickGoEraserRankingButton();
		InfiniteScroll scroll = Object.FindObjectOfType<GoEraserRanking>().GetComponentInChildren<InfiniteScroll>();
		// Until the data comes back the scroll is disabled and has no row named "0", since rows
		// are named by their index.
		Assert.False(scroll.enabled);
		Assert.Null(scroll.transform.Find("0"));
		Engine.Run(120);
		Transform row = scroll.transform.Find("0");
		Assert.True(row.gameObject.activeSelf);
		Assert.Equal("けしごむ", row.Find("mScore").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("01:23.45", row.Find("mDate").GetComponent<UnityEngine.UI.Text>().text);
		Assert.False(scroll.transform.Find("1").gameObject.activeSelf);	// データのない行は隠す
		Assert.Equal(100f, ((RectTransform)scroll.transform).sizeDelta.y);	// 1 行分の高さ
	}
}
