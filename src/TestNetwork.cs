/*
 * Test screen for network account actions. Each click handler returns at once while NiftyNetwork
 * reports an access in progress. Otherwise it sets a status message, shows the loading circle and
 * disables every action button. Init empties both stored IDs and resets the player and rival
 * panels to bare labels. ClickReset also wipes all PlayerPrefs before calling Init. Sign-up and
 * eraser update build random test profile values.
 */
using UnityEngine;


public class TestNetwork : MonoBehaviour
{
	//ステータステキスト.
	[SerializeField]
	private TextMesh stateText = null;
	[SerializeField]
	private TestData myData = null;
	[SerializeField]
	private TestData rivalData = null;
	//ボタン.
	[SerializeField]
	private TestBt signUpBt = null;		//登録ボタン.
	[SerializeField]
	private TestBt logInBt = null;		//ログインボタン.
	[SerializeField]
	private TestBt logOutBt = null;		//ログアウトボタン.
	[SerializeField]
	private TestBt updateEraserBt = null;		//消しゴム更新ボタン.
	[SerializeField]
	private TestBt findBt = null;		//検索.
	[SerializeField]
	private TestBt battleWinBt = null;		//勝った.
	[SerializeField]
	private TestBt battleLoseBt = null;		//負けた.
	[SerializeField]
	private TestDialog testDialog = null;	//読み込み表示.
	//消しテスト.
	private string[] eraserName = {"ノーマル消し", "ちび消し", "デカ消し", "丸消し", "ボス消し", "動物消し", "食べ物消し"};
	private string[] differentName = {"", "★"};
	/// <summary>
	/// IDs of this player and the rival, both emptied by Init.
	/// </summary>
	private string myId = "";
	private string rivalId = "";

	void Start()
	{
		Init();
	}
	
	void Update()
	{
		// Unity reports the Android back button as Escape. Application.Quit does nothing in the
		// editor.
		if (Input.GetKey(KeyCode.Escape))	//Android専用.
		{
			Application.Quit();	//ゲーム終了.
		}
	}

	/// <summary>
	/// Runs at Start and after a reset, and leaves every action button disabled.
	/// </summary>
	void Init()
	{
		//ID初期化.
		myId = "";
		rivalId = "";
		//自機のデータ初期化.
		myData.nameText.text = "名前：";
		myData.winText.text = "勝数：";
		myData.loseText.text = "負数：";
		myData.eraserText.text = "消しゴム：";
		myData.idText.text = "ID　：";
		myData.passText.text = "パス：";
		//対戦相手.
		rivalData.nameText.text = "名前：";
		rivalData.winText.text = "勝数：";
		rivalData.loseText.text = "負数：";
		rivalData.eraserText.text = "消しゴム：";
		rivalData.idText.text = "ID　：";
		rivalData.passText.text = "パス：";
		//ボタン無効化.
		BtInvalid();
	}

	public void ClickReset()	//リセットを押す.
	{
		// Skips the reset while a network access is running.
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()) 
		{ 
			return; 
		}

		// DeleteAll removes every PlayerPrefs key of the app, including ones other screens store,
		// such as the reservation reward flag.
		PlayerPrefs.DeleteAll();	//保存を削除.
		Init();
	}

	public void ClickEventCheck()	//非同期監視機能（双方向通信）を押す.
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}
	}

	public void ClickSignUp()	//新規登録を押す.
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()) 
		{ 
			return; 
		}

		//ステータスメッセージ.
		stateText.text = "初回登録中...";
		//サークルのみ表示.
		testDialog.Show();
		//ボタン無効化.
		BtInvalid();

		//テスト用に情報を固定.
		string name = "テスト君" + Random.Range(0, 1000) + "号";	//ユーザ名.
		// Integer Random.Range excludes the upper bound. So eraserIndex is 0 to 3, selecting among
		// the first four of the seven eraserName entries. win is 1 to 99 and score 0 to 39.
		int eraserIndex = Random.Range(0, 4);		//消しゴム.
		// Follows differentName's length, so the result is 0 or 1.
		int differentIndex = Random.Range(0, differentName.Length);
		int subIndex = Random.Range(0, 2);
		int win = Random.Range(1, 100);		//勝数.
		int eraseP = Random.Range(0, 5);	//成長ポイント１.
		int eraseLv = Random.Range(0, 5);	//成長ポイント２.
		int score = Random.Range(0, 40);	//スコア.
		int power = Random.Range(0, 5);		//パワーレベル.
	}

	public void ClickLogIn()	//ログインを押す.
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()) 
		{ 
			return; 
		}

		//ステータスメッセージ.
		stateText.text = "ログイン中...";
		//サークルのみ表示.
		testDialog.Show();
		//ボタン無効化.
		BtInvalid();
	}

	public void ClickLogOut()	//ログアウトを押す.
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()) 
		{ 
			return; 
		}

		//ステータスメッセージ.
		stateText.text = "ログアウト中...";
		//サークルのみ表示.
		testDialog.Show();
		//ボタン無効化.
		BtInvalid();
	}

	public void ClickUpdateEraser()	//消しゴム更新を押す.
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()) 
		{ 
			return; 
		}

		//ステータスメッセージ.
		stateText.text = "消しゴムを更新しています...";
		//サークルのみ表示.
		testDialog.Show();
		//ボタン無効化.
		BtInvalid();
		
		//テスト用に情報を固定.
		string name = "テスト君" + Random.Range(0, 1000) + "号";	//ユーザ名.
		// Same ranges as in ClickSignUp.
		int eraserIndex = Random.Range(0, 4);		//消しゴム.
		int differentIndex = Random.Range(0, differentName.Length);
		int subIndex = Random.Range(0, 2);
		int win = Random.Range(1, 100);		//勝数.
		int eraseP = Random.Range(0, 5);	//成長ポイント１.
		int eraseLv = Random.Range(0, 5);	//成長ポイント２.
		int score = Random.Range(0, 40);	//スコア.
		int power = Random.Range(0, 5);		//パワーレベル.	
	}

	public void ClickFindRival()	//対戦相手を探すを押す.
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()) 
		{ 
			return; 
		}

		//ステータスメッセージ.
		stateText.text = "対戦相手を探しています...";
		//サークルのみ表示.
		testDialog.Show();
		//ボタン無効化.
		BtInvalid();
	}

	public void ClickBattleWin()	//勝ったを押す.
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()) 
		{ 
			return; 
		}

		//ステータスメッセージ.
		stateText.text = "勝ちを記録しています...";
		//サークルのみ表示.
		testDialog.Show();
		//ボタン無効化.
		BtInvalid();
	}

	public void ClickBattleLose()	//負けたを押す.
	{
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()) 
		{ 
			return; 
		}

		//ステータスメッセージ.
		stateText.text = "負けを記録しています...";
		//サークルのみ表示.
		testDialog.Show();
		//ボタン無効化.
		BtInvalid();
	}

	/// <summary>
	/// Calls TestBt.Invalid on all seven action buttons, disabling each and tinting it grey.
	/// </summary>
	private void BtInvalid()
	{
		signUpBt.Invalid();
		logInBt.Invalid();
		logOutBt.Invalid();
		updateEraserBt.Invalid();
		findBt.Invalid();	
		battleWinBt.Invalid();
		battleLoseBt.Invalid();
	}
}
