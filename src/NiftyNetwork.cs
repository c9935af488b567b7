/*
 * Talks to an NCMB data store to fetch the server status and time, the daily challenge stages and
 * a monthly ranking, and keeps a local clock and stamina timer. Each public Call method stores a
 * callback and queues GET_TIME ahead of its own step. StartAccess runs the head of AccessQueue,
 * and each async handler calls AccessEnd, which drops the finished step and starts the next one or
 * ends the request. The end passes through _CallbackData, which keeps the dialog up for at least
 * one second, hides it and hands the shared ReturnData to the callback. The clock set from the
 * GET_TIME response drives the challenge dates, ranking day columns and stamina, and the send step
 * compares it with the date stored when the stage list was fetched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using NCMB;

/// <summary>
/// ニフティクラウド通信管理クラス
/// </summary>
public class NiftyNetwork : SingletonCustom<NiftyNetwork>
{
	/// <summary>ライバルの記録初期値(これ以下の記録は無い)</summary>
	private const string DEFAULT_RECORD = "00:00.00";

	#region Define
	/// <summary>
	/// プラットフォーム
	/// </summary>
	public enum PLATFORM
	{
		ANDROID,
		iOS,
		OTHER
	};
	/// <summary>
	/// ネットワーク種別
	/// </summary>
	public enum NETWORK_KIND
	{
		/// <summary>
		/// A whole request as the caller asked for it; NetworkKind keeps the last one so Retry can
		/// rebuild the same queue.
		/// </summary>
		NONE = 0,

		GET_TIME = 1,                   //現在時刻取得
		PLAY_CHALLENGE = 2,             //本日のステージ取得
		SEND_CHALLENGE_RANK = 3,        //本日の記録送信
		GET_CHALLENGE_RANK = 4          //ランキング取得
	}

	public enum ACCESS_KIND
	{
		/// <summary>
		/// One server step held in AccessQueue; AccessEnqueue expands a NETWORK_KIND into GET_TIME
		/// followed by at most one of the other steps.
		/// </summary>
		GET_TIME = 0,                   //現在時刻取得
		PLAY_CHALLENGE = 1,             //本日のステージ取得
		SEND_CHALLENGE_RANK = 2,        //本日の記録送信
		GET_CHALLENGE_RANK = 3          //ランキング取得
	}

	/// <summary>
	/// サーバーの状態
	/// </summary>
	public enum SERVER_STATUS
	{
		/// <summary>
		/// GetTimeAsync turns the server's numeric status into this enum by integer value, so 0 is
		/// NORMAL, 1 INFO, 2 STOP and 3 OLD; OLD is also set locally when the server version is
		/// above NETWORK_VERSION.
		/// </summary>
		NORMAL,     //通常
		INFO,       //通知
		STOP,       //メンテナンス
		OLD         //古いバージョン
	}
	/// <summary>
	/// リザルト
	/// </summary>
	public enum RESULT
	{
		/// <summary>
		/// AccessEnd branches on this value: SUCCESS and SERVER_INFO move on to the next queued
		/// step, while the other values end the request and report to the callback.
		/// </summary>
		FALSE, //失敗(対象データがない，サーバーエラー)
		SUCCESS, //成功
		OLD_VERSION, //古いバージョン
		SERVER_INFO, //サーバー通知
		SERVER_STOP, //サーバーメンテナンス中
		CHANGE_DAY   //日付変更
	}
	#endregion

	//DEFINE
	#region Const
	private int NETWORK_VERSION = 2;                            //クライアントバージョン



	//PlayerPrefsのキー
	public const string DEFINE_USER_ID = "DEFINE_USER_ID";      //ユーザーID
	/// <summary>
	/// Holds startHealTime as DateTime.ToString text; the text of a default DateTime marks that no
	/// heal timer is running.
	/// </summary>
	public const string DEFINE_START_HEAL_TIME = "DEFINE_START_HEAL_TIME";               //回復開始時間
	/// <summary>
	/// Used as a prefix: SaveBestScore stores one value per challenge date, under this key plus "_"
	/// plus the date string.
	/// </summary>
	public const string DEFINE_BEST_SCORE = "DEFINE_BEST_SCORE";                    //ベストスコア

	// FIELD
	public const string FIELD_ANDROID_VERSION = "android_version";        // (number)
	public const string FIELD_ANDROID_MESSAGE = "android_message";        // (text)
	public const string FIELD_ANDROID_STATUS = "android_status";          // (number)

	/// <summary>
	/// GetTimeAsync reads these iOS fields only on iPhone; on Android and on every other platform,
	/// editor included, it reads the android fields.
	/// </summary>
	public const string FIELD_IOS_VERSION = "iOS_version";        // (number)
	public const string FIELD_IOS_MESSAGE = "iOS_message";        // (text)
	public const string FIELD_IOS_STATUS = "iOS_status";          // (number)

	/// <summary>
	/// Number of stages picked for each new ChallengeStage row; a value of zero or below is raised
	/// to 1.
	/// </summary>
	public const string FIELD_CHALLENGE_LENGTH = "challengeLength"; // (number)

	/// <summary>
	/// The send step looks up the ranking row by userId and month and reuses it or creates one, so
	/// each user keeps one row per month.
	/// </summary>
	public const string FIELD_USER_ID = "userId";           // (text)
	public const string FIELD_USER_NAME = "userName";       // (text)
	public const string FIELD_BAN = "ban";                  // (bool)
	public const string FIELD_PLATFORM = "platform";        // (number)

	/// <summary>
	/// Readers cast this field to ArrayList and copy it out as double[], so its elements are
	/// expected to come back as doubles.
	/// </summary>
	public const string FIELD_STAGE_DATA = "stageData";     // (array)

	public const string FIELD_DAY = "day";                  // (number)
	public const string FIELD_MONTH = "month";              // (text)
	public const string FIELD_DATE = "date";                // (text)

	#endregion

	//INSPECTOR
	#region Serializable
	//デバック用
	[SerializeField]
	private bool debugError = false;

	//デバック用
	[SerializeField]
	private int debugAddHour = 0;

	//通信中ダイアログ
	[SerializeField]
	private OnlineAccessDialog accessDialog;
	#endregion

	//デバック用
	public NETWORK_KIND NetworkKind = NETWORK_KIND.NONE;

	//通信キュー
	public Queue<ACCESS_KIND> AccessQueue = new Queue<ACCESS_KIND>();

	//引数
	private ArgData argData;
	//戻り値
	private ReturnData returnData;

	//時計
	private Clock clock;

	//コールバック
	private CallBackData callbackData;

	//通信中フラグ
	private float accessWaitTime = 0.0f;
	/// <summary>
	/// True from AccessInit until the callback coroutine has run; FixedUpdate counts accessWaitTime
	/// only while it is set, and _CallbackData calls back only if it is still set.
	/// </summary>
	private bool accessFlg = false;

	//プレイした日にち(記録は日付変更が来ても更新されない)
	private string playStageDate = "";

	private bool registeredFlg = false;

	/// <summary>
	/// Ten characters from GenerateId, kept in PlayerPrefs so the same ranking row is found again
	/// on later launches.
	/// </summary>
	private string userId = String.Empty;   //user_id

	//サーバー時刻
	private DateTime serverTime = default(DateTime);

	//////////////////////////////////////////////////////////////////////////
	//MonoBehaviour関数


	#region MonoBehaviour関数
	//初期化
	void Awake()
	{
		// An empty string doubles as "not stored yet"; the first launch generates an id and saves
		// it at once, so later reads find it.
		if (PlayerPrefs.GetString(DEFINE_USER_ID, String.Empty) == String.Empty)
		{
			userId = GenerateId(10);        //user_idを生成
			PlayerPrefs.SetString(DEFINE_USER_ID, userId);
			PlayerPrefs.Save();
		}
		else //セーブデータがあるとき
		{
			userId = PlayerPrefs.GetString(DEFINE_USER_ID);
		}

		// These structs are value-type fields, so Init sets their defaults in place;
		// clock.clockTime starts as the device time until a GET_TIME response replaces it.
		argData.Init();
		returnData.Init();
		clock.Init();
	}

	void FixedUpdate()
	{
		//時計更新処理
		if (clock.startClockFlg)
		{
			// The clock advances by game time since the server time arrived, not by the device
			// clock; for example, a server time of 12:00:00 plus 90 s of Time.time gives 12:01:30.
			clock.clockTime = clock.startClockTime.AddSeconds(Time.time - clock.startRealTime);
		}

		//強制途中終了
		if (accessFlg)
		{
			accessWaitTime += Time.deltaTime;

			// A request still running after 15 seconds ends as FALSE; AccessEnd clears the queue,
			// and the callback runs without delay because more than one second has passed.
			if (accessWaitTime > 15.0f)
			{
				AccessEnd(RESULT.FALSE);
			}
		}
	}

	//通信
	private void AccessEnqueue(NETWORK_KIND kind)
	{
		// Only appends to AccessQueue; the ending paths of AccessEnd and its callers leave the
		// queue empty, and Retry clears it first, so a request starts from these steps alone.
		NetworkKind = kind;

		switch (NetworkKind)
		{
			// GET_TIME goes first so that the server version and status are checked, and the clock
			// refreshed, before the real step reads clock.clockTime.
			case NETWORK_KIND.GET_TIME:
				AccessQueue.Enqueue(ACCESS_KIND.GET_TIME);
				break;
			case NETWORK_KIND.PLAY_CHALLENGE:
				AccessQueue.Enqueue(ACCESS_KIND.GET_TIME);
				AccessQueue.Enqueue(ACCESS_KIND.PLAY_CHALLENGE);
				break;
			case NETWORK_KIND.SEND_CHALLENGE_RANK:
				AccessQueue.Enqueue(ACCESS_KIND.GET_TIME);
				AccessQueue.Enqueue(ACCESS_KIND.SEND_CHALLENGE_RANK);
				break;
			case NETWORK_KIND.GET_CHALLENGE_RANK:
				AccessQueue.Enqueue(ACCESS_KIND.GET_TIME);
				AccessQueue.Enqueue(ACCESS_KIND.GET_CHALLENGE_RANK);
				break;
			default:
				break;
		}

		//キューデバック
		ACCESS_KIND[] dyn_array = AccessQueue.ToArray();
		// Builds a newline-separated list of the queued steps for the log only; it has no effect
		// on the requests.
		string debug_ = "";
		for (int i = 0; i < AccessQueue.Count; i++)
		{
			debug_ += dyn_array[i] + "\n";
		}
		Debug.Log(debug_);
	}

	//デバック用
	private IEnumerator _DebugError()
	{
		// With debugError set, AccessStart skips the server and this ends the request as FALSE
		// after one second, which runs the failure path and closes the dialog.
		yield return new WaitForSeconds(1.0f);
		AccessEnd(RESULT.FALSE);
	}
	#endregion
	//////////////////////////////////////////////////////////////////////////


	//////////////////////////////////////////////////////////////////////////
	//ファンクション関数

	#region 通信関数
	/// <summary>
	/// 一連の通信開始
	/// </summary>
	void AccessStart()
	{
		// The dialog is shown before the debug branch, so the debug failure also shows the dialog
		// and then hides it in _CallbackData.
		accessDialog.Show(false, true);

		//デバック
		if (debugError)
		{
			StartCoroutine(_DebugError());
			return;
		}

		// The settings component is turned on for the request; AccessEnd turns it off again at the
		// end of every call.
		ncmbSettings.enabled = true;

		//通信開始
		StartAccess();
	}

	//頭のネットワーク命令から通信をスタートさせる
	void StartAccess()
	{
		// Only the head step is started here; its async handler calls AccessEnd, which dequeues it
		// and comes back through AccessStart for the next step. Queue.Peek throws
		// InvalidOperationException on an empty queue.
		switch (AccessPeek())
		{
			case ACCESS_KIND.GET_TIME:
				GetTimeAsync();
				break;
			case ACCESS_KIND.PLAY_CHALLENGE:
				PlayChallengeAsync();
				break;
			case ACCESS_KIND.SEND_CHALLENGE_RANK:
				SendChallengeRankAsync();
				break;
			case ACCESS_KIND.GET_CHALLENGE_RANK:
				GetChallengeRankAsync();
				break;
			default:
				break;
		}
	}

	// リトライ
	public void Retry()
	{
		// Reuses the stored callback and NetworkKind, and argData still holds what the last Call
		// method set, so a retried send posts the same name, record and eraser count.
		AccessInit(callbackData);
		// The queue is replaced before re-enqueueing, so steps left over from the failed attempt
		// do not run twice.
		AccessSuspend();
		AccessEnqueue(NetworkKind);
		AccessStart();
	}
	/// <summary>
	/// 通信開始
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void AccessInit(CallBackData _callback)
	{
		//コールバック登録
		callbackData = _callback;
		// Restarts both the 15 second timeout and the one second minimum dialog time from zero.
		accessFlg = true;
		accessWaitTime = 0.0f;
	}

	/// <summary>
	/// 現在のキューを取得
	/// </summary>
	public ACCESS_KIND AccessPeek()
	{
		return AccessQueue.Peek();
	}

	/// <summary>
	/// ネットワークの中断
	/// </summary>
	public void AccessSuspend()
	{
		// Replaces the queue object instead of clearing it; AccessQueue is public, so any
		// reference taken earlier still holds the old steps.
		AccessQueue = new Queue<ACCESS_KIND>();
	}

	/// <summary>
	/// ネットワークの終了(非同期受信完了時に呼ばれる)
	/// </summary>
	/// <param name="_result">ネットワークの終了理由</param>
	public void AccessEnd(RESULT _result)
	{
		// Stored first so the callback sees it; each branch below tests a different value, so at
		// most one of them runs.
		returnData.result = _result;

		//古いバージョンの場合
		if (_result == RESULT.OLD_VERSION)
		{
			CallbackData();
		}

		//サーバー通知があった場合
		if (_result == RESULT.SERVER_INFO)
		{
			//現在の命令を捨てる
			if (AccessQueue.Count > 0)
			{
				// SERVER_INFO moves the queue on like a success, and the result stays SERVER_INFO
				// until the next step's AccessEnd overwrites it.
				AccessQueue.Dequeue();
			}

			//次の命令がある場合
			if (AccessQueue.Count > 0)
			{
				AccessStart();
			}
			else
			{
				CallbackData();
			}
		}

		//サーバーメンテナンス
		if (_result == RESULT.SERVER_STOP)
		{
			CallbackData();
		}

		//日付変更
		if (_result == RESULT.CHANGE_DAY)
		{
			// Drops the remaining steps, so nothing is sent after the day has changed.
			AccessQueue = new Queue<ACCESS_KIND>();
			CallbackData();
		}

		//通信失敗
		if (_result == RESULT.FALSE)
		{
			// Every failure, the timeout included, drops the remaining steps; Retry rebuilds them
			// from NetworkKind.
			AccessQueue = new Queue<ACCESS_KIND>();
			CallbackData();
		}

		//通信完了
		if (_result == RESULT.SUCCESS)
		{
			//現在の命令を捨てる
			if (AccessQueue.Count > 0)
			{
				AccessQueue.Dequeue();
			}

			//次の命令がある場合
			if (AccessQueue.Count > 0)
			{
				// The next step starts synchronously from inside the previous step's response
				// handler; the callback is made only after the last step.
				AccessStart();
			}
			else
			{
				//コールバック
				CallbackData();
			}
		}

		//通信終了
		ncmbSettings.enabled = false;
	}

	/// <summary>
	/// コールバック
	/// </summary>
	public void CallbackData()
	{
		// Deferred through a coroutine so that the dialog stays up for at least one second in
		// total.
		StartCoroutine(_CallbackData());
	}

	//コールバック
	IEnumerator _CallbackData()
	{
		// accessWaitTime grows only in FixedUpdate while accessFlg is set. For example, a reply
		// after 0.3 s waits another 0.7 s, and after the timeout the value is over 15, so there is
		// no wait.
		float waitTime = 1f - accessWaitTime;
		if (waitTime > 0)
		{
			yield return new WaitForSeconds(waitTime); //コールバック
		}

		//複数通信中感知
		if (accessFlg)
		{
			// Once an earlier coroutine has run and cleared accessFlg, a later one for the same
			// request skips the hide and the callback.
			accessDialog.Hide(); // ネットワーク中ダイアログ非表示
			// ReturnData is a struct, so the callback gets a copy of its fields; the arrays inside
			// it are still the same objects.
			callbackData(returnData); //コールバック
		}
		accessFlg = false;
	}

	/// <summary>
	/// 現在時刻取得(外部から実行)
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void CallGetTime(CallBackData _callback)
	{
		//通信開始
		AccessInit(_callback);

		//現在時刻取得
		AccessEnqueue(NETWORK_KIND.GET_TIME);

		//通信開始
		AccessStart();
	}

	/// <summary>
	/// 本日のチャレンジステージを取得(外部から実行)
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void CallPlayChallenge(CallBackData _callback)
	{
		//通信開始
		AccessInit(_callback);

		//チャレンジステージ取得
		AccessEnqueue(NETWORK_KIND.PLAY_CHALLENGE);

		//通信開始
		AccessStart();
	}

	/// <summary>
	/// 本日の記録を登録(外部から実行)
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void CallSendChallengeRank(string _userName, string _record, int _eraser, CallBackData _callback)
	{
		//通信開始
		AccessInit(_callback);

		//引数の初期化
		argData.sendChallengeRank.Init();
		//引数をセット
		argData.sendChallengeRank.userName = _userName;
		// These values wait in argData until the SEND_CHALLENGE_RANK step runs after GET_TIME.
		argData.sendChallengeRank.record = _record;
		argData.sendChallengeRank.eraser = _eraser;


		//記録送信
		AccessEnqueue(NETWORK_KIND.SEND_CHALLENGE_RANK);

		//通信開始
		AccessStart();
	}

	/// <summary>
	/// ランキング情報を取得(外部から実行)
	/// </summary>
	/// <param name="_callback">コールバック</param>
	public void CallGetChallengeRank(bool _today, CallBackData _callback)
	{
		//通信開始
		AccessInit(_callback);

		//引数の初期化
		argData.getChallengeRank.Init();
		//引数をセット
		argData.getChallengeRank.today = _today;

		//ランキング取得
		AccessEnqueue(NETWORK_KIND.GET_CHALLENGE_RANK);

		//通信開始
		AccessStart();
	}
	#endregion

	//通信取得
	#region GetTime関数

	void GetTimeAsync()
	{
		//通信チェック
		if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
		{
			// Without a connection the step fails before any query is made, so the dialog still
			// closes through the callback.
			AccessEnd(RESULT.FALSE);
			return;
		}

		//サーバーテーブルから配列受信
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("ServerData");
		// Only one ServerData row is fetched, and the handler reads objectList[0] directly.
		query.Limit = 1;

		//実行
		query.FindAsync((List<NCMBObject> objectList, NCMBException e) =>
		{
			//通信失敗
			if (e != null)
			{
				AccessEnd(RESULT.FALSE);
				return;
			}

			//受け取ったデータの初期化
			returnData.serverData.Init();
			//プラットフォームから取得方法が異なる
			if (Application.platform == RuntimePlatform.Android)
			{
				//バージョン
				returnData.serverData.version = Convert.ToInt32(objectList[0][FIELD_ANDROID_VERSION]);
				//(注意)表示テキスト
				returnData.serverData.message = Convert.ToString(objectList[0][FIELD_ANDROID_MESSAGE]);
				//状態
				returnData.serverData.status = (SERVER_STATUS)Enum.ToObject(typeof(SERVER_STATUS), Convert.ToInt32(objectList[0][FIELD_ANDROID_STATUS]));
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				//バージョン
				returnData.serverData.version = Convert.ToInt32(objectList[0][FIELD_IOS_VERSION]);
				//(注意)表示テキスト
				returnData.serverData.message = Convert.ToString(objectList[0][FIELD_IOS_MESSAGE]);
				//状態
				returnData.serverData.status = (SERVER_STATUS)Enum.ToObject(typeof(SERVER_STATUS), Convert.ToInt32(objectList[0][FIELD_IOS_STATUS]));
			}
			else
			{
				//バージョン
				returnData.serverData.version = Convert.ToInt32(objectList[0][FIELD_ANDROID_VERSION]);
				//(注意)表示テキスト
				returnData.serverData.message = Convert.ToString(objectList[0][FIELD_ANDROID_MESSAGE]);
				//状態
				returnData.serverData.status = (SERVER_STATUS)Enum.ToObject(typeof(SERVER_STATUS), Convert.ToInt32(objectList[0][FIELD_ANDROID_STATUS]));

			}
			//チャレンジのステージ数
			returnData.serverData.challengeLength = Convert.ToInt32(objectList[0][FIELD_CHALLENGE_LENGTH]);
			//0以下だったら
			if (returnData.serverData.challengeLength <= 0)
			{
				returnData.serverData.challengeLength = 1; //1セットは絶対に出す(NGワード対策)
			}

			//時計系は一括処理
			if (AccessQueue.Contains(ACCESS_KIND.GET_TIME))
			{
				//バージョンが古い場合
				if (returnData.serverData.version > NETWORK_VERSION)
				{
					// A server version above NETWORK_VERSION, for example 3 against 2, means this
					// client is older than the server requires.
					returnData.serverData.status = SERVER_STATUS.OLD; //強制で変更
					// The queue is cleared before AccessEnd. For SERVER_INFO the queue is kept,
					// so the dequeue drops only GET_TIME and the real request continues.
					AccessSuspend();
					AccessEnd(RESULT.OLD_VERSION);
					return;
				}

				//タイトル横に【お知らせ】表示
				if (returnData.serverData.status == SERVER_STATUS.INFO)
				{
					// Returning here skips the save below, so StartClock is not called, and the
					// clock keeps its earlier value while the next step runs.
					AccessEnd(RESULT.SERVER_INFO);
					return;
				}
				//公開状態をメンテナンスにしているとき
				if (returnData.serverData.status == SERVER_STATUS.STOP)
				{
					// The queue is cleared first, so AccessEnd reports maintenance without running
					// the requested step.
					AccessSuspend();
					AccessEnd(RESULT.SERVER_STOP);
					return;
				}
			}

			//現在時刻取得(更新フィールドを更新すれば作成時間更新)
			objectList[0]["field"] = 0;
			objectList[0].SaveAsync(delegate (NCMBException e2)
			{
				//通信失敗
				if (e2 != null)
				{
					AccessEnd(RESULT.FALSE);
					return;
				}

				//時計開始処理
				StartClock(objectList[0]);

				//成功
				AccessEnd(RESULT.SUCCESS);
			});
		});
	}

	/// <summary>
	/// Takes the date from the clock refreshed by GET_TIME and stores it in playStageDate for the
	/// send step's day check. It returns the stage list of the oldest-created ChallengeStage row
	/// dated today or later, and adds at most one row per call while fewer than five are found.
	/// </summary>
	void PlayChallengeAsync()
	{
		//現在の日付文字列
		string dateString = DateToString(clock.clockTime);
		//現在時刻
		DateTime challengeClock = clock.clockTime;

		//プレイした日付
		playStageDate = dateString;

		//ChallengeStageテーブルから本日以降のデータを作成日時が古い順に受信

		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("ChallengeStage");
		// Dates are zero-padded yyyy/MM/dd strings, so string order matches calendar order and
		// this finds the rows dated today and later.
		query.WhereGreaterThanOrEqualTo(FIELD_DATE, dateString);
		// Oldest created first; objectList[0] is the row whose stages are returned.
		query.OrderByAscending("createDate");

		//実行
		query.FindAsync((List<NCMBObject> objectList, NCMBException e) =>
		{
			//通信失敗
			if (e != null)
			{
				AccessEnd(RESULT.FALSE);
				return;
			}

			//5つ分のレコードが無かったら
			if (objectList.Count < 5)
			{
				//レコード追加
				NCMBObject addObj = new NCMBObject("ChallengeStage");
				// For example, if three future rows are found, one new row is added, dated three
				// days after the current clock date.
				ArrayList stage_data = new ArrayList();

				//チェックリスト
				List<int> checkList = new List<int>();
				// backCheckList collects the stage numbers of the two most recently created rows
				// found; checkList holds the numbers already picked for the new row.
				List<int> backCheckList = new List<int>();

				//直近2日分を取得 (1日前)
				if (objectList.Count >= 1)
				{
					// In ascending createDate order the last element is the newest row, and the
					// one before it is the second newest.
					double[] dyn_array = (double[])((ArrayList)objectList[objectList.Count - 1][FIELD_STAGE_DATA]).ToArray(typeof(double));
					for (int i = 0; i < dyn_array.Length; i++)
					{
						backCheckList.Add((int)dyn_array[i]);
					}
				}
				//2日前
				if (objectList.Count >= 2)
				{
					double[] dyn_array = (double[])((ArrayList)objectList[objectList.Count - 2][FIELD_STAGE_DATA]).ToArray(typeof(double));
					for (int i = 0; i < dyn_array.Length; i++)
					{
						backCheckList.Add((int)dyn_array[i]);
					}
				}

				int randomNum = 0;
				//総ステージ数分ループ
				for (int j = 0; j < returnData.serverData.challengeLength; j++)
				{
					bool itemFlg = false; //もう存在しているフラグ

					do  //処理を必ずやる
					{
						//値をリセットする
						itemFlg = false;

						// Random.Range with int arguments excludes the maximum, so stage numbers
						// run from 0 to 65.
						randomNum = UnityEngine.Random.Range(0, 66);

						//同じ番号(一つ前，二つ前)
						for (int i = 0; i < checkList.Count; i++)
						{
							// A number is rejected if it was already picked for this row or
							// appears in either previous row; the loop below scans the whole back
							// list, because this one stops at checkList.Count.
							if (randomNum == checkList[i])
							{
								itemFlg = true;
								break;
							}

							if (i < backCheckList.Count && randomNum == backCheckList[i])
							{
								itemFlg = true;
								break;
							}
						}

						//同じ番号(存在チェック)
						for (int i = 0; i < backCheckList.Count; i++)
						{
							if (randomNum == backCheckList[i])
							{
								itemFlg = true;
								break;
							}
						}

						// Only an accepted number is stored. For example, with previous rows {3,
						// 8} and {8, 12}, the new row can hold none of 3, 8 or 12, and no number
						// twice.
						if (!itemFlg)
						{
							stage_data.Add(randomNum);
							checkList.Add(randomNum);
						}

					} while (itemFlg); //ランダムの数が既に入っていたらもう一度ランダム生成
				}


				//日付をテーブルの増加数分(登録日時からずらす)
				string localDate = DateToString(challengeClock.AddDays(objectList.Count));
				// The offset is the count of rows found; for example, with rows found for today
				// and tomorrow, the count is 2 and the new row is dated two days after the clock
				// date.
				addObj[FIELD_DATE] = localDate;
				addObj[FIELD_STAGE_DATA] = stage_data;

				//追加実行
				addObj.SaveAsync(delegate (NCMBException e2) 
				{
					//通信失敗
					if (e2 != null)
					{
						AccessEnd(RESULT.FALSE);
						return;
					}

					//何故かレコードが無かったら
					if (objectList.Count == 0)
					{
						//追加したデータとして取得
						double[] file_array = (double[])((ArrayList)addObj[FIELD_STAGE_DATA]).ToArray(typeof(double));
						//ステージ数分の配列を確保
						returnData.challengeStage.Init(file_array.Length);
						//ステージ番号をコピー
						for (int i = 0; i < file_array.Length; i++)
						{
							// When no row was found, the row just saved carries today's date, so
							// its stage list is returned.
							returnData.challengeStage.stageData[i] = (int)file_array[i];
						}
					}
					else
					{
						//最古のデータとして取得
						double[] file_array = (double[])((ArrayList)objectList[0][FIELD_STAGE_DATA]).ToArray(typeof(double));
						//ステージ数分の配列を確保
						returnData.challengeStage.Init(file_array.Length);
						//ステージ番号をコピー
						for (int i = 0; i < file_array.Length; i++)
						{
							// Otherwise the oldest existing row is returned, and the new row only
							// extends the schedule further ahead.
							returnData.challengeStage.stageData[i] = (int)file_array[i];
						}
					}

					//成功
					AccessEnd(RESULT.SUCCESS);
				});
			}
			else
			{
				//最古のデータとして取得
				double[] file_array = (double[])((ArrayList)objectList[0][FIELD_STAGE_DATA]).ToArray(typeof(double));
				//ステージ数分の配列を確保
				returnData.challengeStage.Init(file_array.Length);
				//ステージ番号をコピー
				for (int i = 0; i < file_array.Length; i++)
				{
					returnData.challengeStage.stageData[i] = (int)file_array[i];
				}
				//成功
				AccessEnd(RESULT.SUCCESS);
			}
		});
	}
	#endregion

	//通信送信
	#region 記録送信・ランキング取得関数
	void SendChallengeRankAsync()
	{
		//現在の月(スラッシュ付き)
		string monthString = MonthToString( clock.clockTime );

		//現在の日付文字列(スラッシュ付き)
		string dateString = DateToString( clock.clockTime );

		//現在の日
		int days = DayToString( clock.clockTime );


		//日付変更の差異が見つかったら通信中止
		if ( dateString != playStageDate )
		{
			// playStageDate was set when the stage list was fetched, so if the clock has passed
			// midnight since then, the request ends with CHANGE_DAY instead of writing to another
			// day's column.
			AccessEnd( RESULT.CHANGE_DAY );
			return;
		}

		//ランキング
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("ChallengeRanking");
		//ユーザーIDと月で一致検索する
		query.WhereEqualTo(FIELD_USER_ID, userId);
		// monthString is yyyy/MM, so the per-day columns in the matched row belong to the current
		// month.
		query.WhereEqualTo(FIELD_MONTH, monthString);
		query.Limit = 1;

		//実行
		query.FindAsync((List<NCMBObject> objectList, NCMBException e) =>
		{
			//通信失敗
			if (e != null)
			{
				AccessEnd(RESULT.FALSE);
				return;
			}

			NCMBObject saveObj;
			//既に存在した紐付け
			if ( objectList.Count != 0 )
			{
				saveObj = objectList[ 0 ];
			}
			else
			{
				//レコード追加
				saveObj = new NCMBObject("ChallengeRanking");
			}

			//ユーザーID
			saveObj[ FIELD_USER_ID ] = userId;
			//ユーザー名
			saveObj[ FIELD_USER_NAME ] = argData.sendChallengeRank.userName;
			//最近更新された月(スラッシュ付き 文字列)
			saveObj[ FIELD_MONTH ] = monthString;

			//既にレコードが存在していたらdaysだけ更新する
			if ( objectList.Count != 0 )
			{
				//日と時間と消しゴム回数
				saveObj[ string.Concat(days, "days") ] = argData.sendChallengeRank.record;
				// Column names are the day of the month plus a suffix; for example, the 7th writes
				// 7days, 7time and 7eraser. An existing value for that day is overwritten whatever
				// it held.
				saveObj[ string.Concat(days, "time") ] = clock.clockTime;
				saveObj[ string.Concat(days, "eraser") ] = argData.sendChallengeRank.eraser;
			}
			else
			{
				// A new row gets all 31 days filled, with DEFAULT_RECORD where there is no result,
				// so the ranking query can filter and sort on any day's column.
				for ( int i = 1; i <= 31; i++ )
				{
					if ( i == days )
					{
						//日と時間と消しゴム回数
						saveObj[ string.Concat(i, "days") ] = argData.sendChallengeRank.record;
						saveObj[ string.Concat(i, "time") ] = clock.clockTime;
						saveObj[ string.Concat(i, "eraser") ] = argData.sendChallengeRank.eraser;
					}
					else
					{
						//日と時間と消しゴム回数
						saveObj[ string.Concat(i, "days") ] = DEFAULT_RECORD;
						saveObj[ string.Concat(i, "time") ] = new DateTime();
						saveObj[ string.Concat(i, "eraser") ] = 0;
					}
				}

				//BANの対象か
				saveObj[ FIELD_BAN ] = false;
			}

			//送信(追記)
			saveObj.SaveAsync(delegate (NCMBException e2)
			{
				//通信失敗
				if (e2 != null)
				{
					AccessEnd(RESULT.FALSE);
					return;
				}

				//ベストスコアの更新
				SaveBestScore(dateString, argData.sendChallengeRank.record);

				//送信成功
				AccessEnd(RESULT.SUCCESS);
			});
		});
	}

	/// <summary>
	/// Ranks either today or, when today is false, the previous day; on the 1st, the previous day's
	/// month is the previous month.
	/// </summary>
	void GetChallengeRankAsync()
	{
		//対象の月(スラッシュ付き 文字列)
		string month = MonthToString(clock.clockTime, argData.getChallengeRank.today);

		//対象の日
		int days = DayToString(clock.clockTime, argData.getChallengeRank.today);

		//日として記録を取得
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("ChallengeRanking");
		//月で一致検索する
		query.WhereEqualTo(FIELD_MONTH, month);
		//記録がデフォルトでない
		query.WhereNotEqualTo(string.Concat(days, "days"), DEFAULT_RECORD);

		//日(タイム)
		query.OrderByAscending(string.Concat(days, "days"));
		// Equal record strings are ordered by the time they were posted, earlier first.
		query.AddAscendingOrder(string.Concat(days, "time"));
		// At most 210 rows come back; banned rows are removed, and then the list is cut to 100 or
		// 200.
		query.Limit = 210;

		//実行
		query.FindAsync((List<NCMBObject> objectList, NCMBException e) =>
		{
			//通信失敗
			if (e != null)
			{
				AccessEnd(RESULT.FALSE);
				return;
			}

			//BAN行為者検索
			for (int i = 0; i < objectList.Count; i++)
			{
				//BAN確定かつ自分のBAN以外のデータを削除
				if (Convert.ToBoolean(objectList[i][FIELD_BAN]) && Convert.ToString(objectList[i][FIELD_USER_ID]) != userId)
				{
					// Banned users are hidden from others but still see their own entry; i--
					// rechecks the element that moved into index i after RemoveAt.
					objectList.RemoveAt(i);
					i--;
				}
			}

			// Cut-off rule: 200 or more rows keep 200, 100 to 199 keep 100, and fewer stay whole;
			// for example, 205 becomes 200, 150 becomes 100 and 80 stays 80.
			int maxCount = 100;
			Debug.Log("accessWaitTime:" + accessWaitTime);
			//データ量が200越えたら
			if (objectList.Count >= 200)
			{
				maxCount = 200;
			}
			else if (objectList.Count >= 100)
			{
				maxCount = 100;
			}

			//BAN行為者除去後想定最大数以下になるまで除去
			for (int i = objectList.Count - 1; i >= maxCount; i--)
			{
				if (i >= maxCount)
				{
					objectList.RemoveAt(i);
				}
			}

			//配列の初期化
			returnData.challengeRank.Init(objectList.Count);

			//ランキング表示
			for (int i = 0; i < objectList.Count; i++)
			{
				// New array elements start at default values, so a key missing from the row leaves
				// a null string or zero.
				returnData.challengeRank.rankArray[i].Init(objectList[i], days);
				//番号
				returnData.challengeRank.rankArray[i].num = i + 1;

				//0位以上で，数値が1つ上と同じ場合
				if (i != 0 && returnData.challengeRank.rankArray[i].record == returnData.challengeRank.rankArray[i - 1].record)
				{
					// Equal records share a rank, and the next different record keeps its position
					// number; for example, 01:00.00, 01:00.00, 01:05.00 are ranked 1, 1, 3.
					returnData.challengeRank.rankArray[i].num = returnData.challengeRank.rankArray[i - 1].num;
				}
			}

			//成功
			AccessEnd(RESULT.SUCCESS);
		});
	}
	#endregion

	//時計関数
	#region オフラインで時刻を正常取得できる実装
	/// <summary>
	/// 時計動作開始
	/// </summary>
	/// <param name="obj"></param>
	void StartClock(NCMBObject obj)
	{
		//通信用タイム取得
		serverTime = (DateTime)obj.UpdateDate;
		// The update date is shifted by nine hours plus the inspector's debugAddHour; the day
		// columns, challenge dates and stamina all use this shifted time.
		serverTime = serverTime.AddHours(9.0);
		serverTime = serverTime.AddHours(debugAddHour);
		//時間計測開始
		clock.startClockFlg = true;
		//開始時間をセット
		clock.startClockTime = serverTime;
		//時刻をセット(登場するたびに更新)
		clock.clockTime = serverTime;
		//開始時点でのリアルに経過した時間をセット
		clock.startRealTime = Time.time;


		//時間を参照している分は確実に開始時間を把握していることを前提
		StaminaDown();
	}

	/// <summary>
	/// スタミナを計算した結果を取得
	/// </summary>
	public int StaminaHeal()
	{
		// Nothing heals until StaminaDown has started the timer; StartClock calls it after a
		// successful GET_TIME save.
		if (!clock.staminaClock.startHealFlg)
		{
			return 0;
		}

		int heal = 0;

		//経過時間から回復数を算出
		TimeSpan healTime = clock.clockTime - clock.staminaClock.startHealTime;
		// Counts whole intervals since startHealTime, truncated; for example, 25 minutes with the
		// 10 minute span gives 2.5, which becomes 2.
		double healCount = healTime.TotalSeconds / clock.staminaClock.healTimeSpan.TotalSeconds;
		heal = (int)healCount;

		//0以上の場合のみ返す
		if (heal < 0)
		{
			// A start time later than the clock, such as one restored from PlayerPrefs, gives a
			// negative count, which is returned as 0.
			heal = 0;
		}

		return heal;
	}

	/// <summary>
	/// 実際に回復した数を計上(取得したスタミナ量内で)
	/// </summary>
	public void StaminaHealed(int _heal, bool _maxFlg)
	{
		if (!clock.staminaClock.startHealFlg)
		{
			return;
		}

		// Moves the start forward by whole intervals only, so partial progress is kept; with 25
		// minutes elapsed and 2 healed, the start moves 20 minutes and 5 minutes carry over.
		clock.staminaClock.startHealTime = clock.staminaClock.startHealTime.AddSeconds(clock.staminaClock.healTimeSpan.TotalSeconds * _heal);

		//回復終了する場合
		if (_maxFlg)
		{
			clock.staminaClock.startHealFlg = false;
			// Stores the default DateTime text, which StaminaDown reads as "no timer stored".
			PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, new DateTime().ToString());
		}
		//更新開始時間
		else
		{
			// Saved so the timer resumes from the same point after a restart; DateTime.ToString
			// and DateTime.Parse both use the current culture.
			PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, clock.staminaClock.startHealTime.ToString());
		}
	}

	/// <summary>
	/// スタミナ1消費した後回復計算開始
	/// </summary>
	public void StaminaDown()
	{
		//回復開始処理
		clock.staminaClock.startHealFlg = true;

		//以前ゲームを閉じてから終了時間が残っていなかったら
		if (PlayerPrefs.GetString(DEFINE_START_HEAL_TIME, new DateTime().ToString()) == new DateTime().ToString())
		{
			//回復加算開始時間を更新
			clock.staminaClock.startHealTime = clock.clockTime;
			//保存
			PlayerPrefs.SetString(DEFINE_START_HEAL_TIME, clock.staminaClock.startHealTime.ToString());
		}
		else
		{
			//回復加算開始時間の復帰
			clock.staminaClock.startHealTime = DateTime.Parse(PlayerPrefs.GetString(DEFINE_START_HEAL_TIME, new DateTime().ToString()));
		}
	}

	/// <summary>
	/// 残り待機時間を算出
	/// </summary>
	public string StaminaWaitingTime()
	{
		Debug.Log("---StaminaWaitingTime:");

		TimeSpan a = new TimeSpan();
		if (clock.staminaClock.startHealFlg)
		{
			// Time left until the next heal, formatted from Minutes and Seconds only; for example,
			// 3 min 27 s elapsed gives 06:33, and with no timer running it shows 00:00.
			a = clock.staminaClock.healTimeSpan - (clock.clockTime - clock.staminaClock.startHealTime);
		}
		return string.Format("{0:D2}:{1:D2}", a.Minutes, a.Seconds);
	}
	#endregion

	//記録関係
	#region ランキングの記録を保存を行う(記録関数から呼ばれる)
	private void SaveBestScore(string date, string record)
	{
		//送信に成功したらベストスコアとして保存する
		PlayerPrefs.SetString(DEFINE_BEST_SCORE + "_" + date, record);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 今回取得したスコアがベストスコアかを判定
	/// </summary>
	public bool IsBestScore(string score)
	{
		// Records are compared as mm:ss.ff strings, which sort like times when both are
		// zero-padded to the same width; for example, 01:02.30 is less than 01:10.00, and an equal
		// score is not a new best.
		bool flag = false;

		//ベストスコアを取得する
		string best = PlayerPrefs.GetString(DEFINE_BEST_SCORE + "_" + playStageDate, DEFAULT_RECORD);
		// With no stored best for the played date, any score counts as a best.
		if (best == DEFAULT_RECORD)
		{
			//まだ記録がない場合ベストスコアなしなので今回スコアがベストスコアとなる
			return true;
		}

		//自己ベストより記録が若い場合
		if (score.CompareTo(best) < 0)
		{
			flag = true; //ベストスコアを更新した場合
		}

		return flag;
	}

	public string GetBestScore()
	{
		// Keyed by playStageDate, so this returns the best for the stage date fetched this
		// session, or DEFAULT_RECORD if none is stored.
		return PlayerPrefs.GetString(DEFINE_BEST_SCORE + "_" + playStageDate, DEFAULT_RECORD);
	}
	#endregion

	//その他関数
	#region ゲッター重視関数
	/// <summary>
	/// 本日の残り時間を取得
	/// </summary>
	public TimeSpan GetTimeLeft()
	{
		//明日の0時
		DateTime theFuture = new DateTime(clock.clockTime.Year, clock.clockTime.Month, clock.clockTime.Day);
		// Midnight at the start of the next day on the server-based clock; for example, at 23:30
		// the result is 30 minutes.
		theFuture = theFuture.AddDays(1.0);

		//今から差分一日後の0時までの差分を計算
		TimeSpan a = theFuture - clock.clockTime;

		//0を未来に行った場合
		if (a < new TimeSpan())
		{
			a = new TimeSpan();
		}

		return a;
	}

	/// <summary>
	/// ユーザーID
	/// </summary>
	public string GetUserId()
	{
		return userId;
	}
	#endregion

	#region ID生成関数
	private static string GenerateId(int length)
	{
		const string chars = "123456789abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ"; //0とlと区別しづらい文字削除
		StringBuilder builder = new StringBuilder(length);
		RandomNumberGenerator rng = new RNGCryptoServiceProvider();
		byte[] buffer = new byte[1];
		// The 57 characters give a limit of 228, the largest multiple of 57 up to 256; bytes 228
		// to 255 are discarded so the modulo picks every character equally often.
		int limit = 256 - (256 % chars.Length);

		while (builder.Length < length)
		{
			rng.GetBytes(buffer);
			if (buffer[0] >= limit)
			{
				continue;
			}
			int index = buffer[0] % chars.Length;
			char c = chars[index];
			builder.Append(c);
		}

		return builder.ToString();
	}
	#endregion

	//デバックデータ
	#region Getter
	public bool GetAccessFlg()
	{
		return accessFlg;
	}

	/// <summary>
	/// 文字列に月情報変換
	/// </summary>
	private string MonthToString(DateTime dateTime, bool today = true)
	{
		if (!today) //一日前だったら
		{
			dateTime = dateTime.AddDays(-1.0);
		}

		// In a custom format string, "/" becomes the current culture's date separator; rows are
		// matched and ordered by these strings.
		return dateTime.ToString("yyyy/MM");
	}

	/// <summary>
	/// 日を取得
	/// </summary>
	private int DayToString(DateTime dateTime, bool today = true)
	{
		if (!today) //一日前だったら
		{
			dateTime = dateTime.AddDays(-1.0);
		}

		// Day of the month, 1 to 31, used as the prefix of the ranking column names.
		return dateTime.Day;
	}

	/// <summary>
	/// 文字列に日付変換
	/// </summary>
	private string DateToString(DateTime dateTime, bool today = true)
	{
		if (!today)
		{
			dateTime = dateTime.AddDays(-1.0);
		}

		return dateTime.ToString("yyyy/MM/dd");
	}

	/// <summary>
	/// 時計取得
	/// </summary>
	public DateTime GetClock()
	{
		return clock.clockTime;
	}

	#endregion

	//////////////////////////////////////////////////////////////////////////
	//表示関連データ管理システム

	#region GETパラメーターのデータ構成メモ
	private struct ArgData
	{
		/// <summary>
		/// Holds the arguments of the pending request until its queued step runs; Retry reuses them
		/// unchanged.
		/// </summary>
		public SendChallengeRank sendChallengeRank;
		public GetChallengeRank getChallengeRank;


		public void Init()
		{
			sendChallengeRank.Init();
			getChallengeRank.Init();
		}



		public struct SendChallengeRank
		{
			//名前
			public string userName;
			//状態
			public int state;
			//記録
			public string record;
			//消しゴム回数
			public int eraser;

			public void Init()
			{
				userName = string.Empty;
				state = 0;
				record = DEFAULT_RECORD;
				eraser = 0;
			}
		}

		public struct GetChallengeRank
		{
			/// <summary>
			/// True ranks the current day; false ranks the day before.
			/// </summary>
			public bool today;

			public void Init()
			{
				today = true;
			}
		}
	}
	#endregion

	#region SENDパラメーターのデータ構成メモ
	/// <summary>
	/// One instance is reused for every request; Init resets only result and serverData, so
	/// challengeRank and challengeStage keep earlier values until a step replaces them.
	/// </summary>
	public struct ReturnData
	{
		public RESULT result;

		public ServerData serverData;
		public ChallengeRank challengeRank;
		public ChallengeStage challengeStage;

		public void Init()
		{
			result = RESULT.FALSE;

			serverData.Init();
		}

		public struct ServerData
		{
			//バージョン
			public int version;
			//重要なお知らせの文章
			public string message;
			//公開状態
			public SERVER_STATUS status;

			//チャレンジのステージ数
			public int challengeLength;

			public void Init()
			{
				version = 1;
				message = string.Empty;
				status = SERVER_STATUS.NORMAL;
				// Defaults used until a ServerData row is read; GetTimeAsync calls this again
				// before it copies in the row's values.
				challengeLength = 2;
			}
		}

		public struct ChallengeRank
		{
			//ランキング配列
			public RankData[] rankArray;

			public void Init(int _count)
			{
				rankArray = new RankData[_count];
			}
		}
		public struct ChallengeStage
		{
			//ステージデータ
			public int[] stageData;

			public void Init(int _count)
			{
				stageData = new int[_count];
			}
		}
	}
	#endregion

	#region ランキング毎のデータ
	public struct RankData
	{
		public string userId;         //FIELD_USER_ID
		public string userName;       //FIELD_USER_NAME
		public string record;         //記録
		public int eraser;            //消しゴム回数
		/// <summary>
		/// Display rank set in GetChallengeRankAsync; equal records get the same value.
		/// </summary>
		public int num;
		public bool ban;              //FIELD_BAN

		public void Init(int _index)
		{
			userId = String.Empty;
			userName = String.Empty;
			record = DEFAULT_RECORD;
			eraser = 0;
			num = 999;
			ban = false;
		}

		public void Init(NCMBObject rank, int days)
		{
			if (rank.ContainsKey(FIELD_USER_ID))
			{
				userId = Convert.ToString(rank[FIELD_USER_ID]);
			}

			if (rank.ContainsKey(FIELD_USER_NAME))
			{
				userName = Convert.ToString(rank[FIELD_USER_NAME]);
			}

			if (rank.ContainsKey(FIELD_BAN))
			{
				ban = Convert.ToBoolean(rank[FIELD_BAN]);
			}

			if (rank.ContainsKey(string.Concat(days, "days")))
			{
				record = Convert.ToString(rank[string.Concat(days, "days")]);
			}

			if (rank.ContainsKey(string.Concat(days, "eraser")))
			{
				eraser = Convert.ToInt32(rank[string.Concat(days, "eraser")]);
			}


		}


	}
	#endregion

	#region 時計系のデータ構成メモ
	/// <summary>
	/// StartClock sets startClockTime and startRealTime together, and FixedUpdate derives clockTime
	/// from them while startClockFlg is set.
	/// </summary>
	public struct Clock
	{
		//更新時間
		public bool startClockFlg;
		//時刻
		public DateTime clockTime;
		//開始時間
		public DateTime startClockTime;
		//更新時間取得時の経過時間
		public float startRealTime;

		//スタミナ
		public StaminaClock staminaClock;

		public void Init()
		{
			startClockFlg = false;
			// Device time until the first server time arrives, so any date built from the clock
			// before then uses the local clock.
			clockTime = System.DateTime.Now;
			startClockTime = new DateTime();
			startRealTime = 0;

			staminaClock.Init();
		}

		public struct StaminaClock
		{
			//スタミナ回復にかかる時間
			public TimeSpan healTimeSpan;
			//回復開始時間
			public DateTime startHealTime;
			//回復計算したかフラグ
			public bool startHealFlg;

			public void Init()
			{
				// Each point of stamina takes ten minutes; StaminaHeal, StaminaHealed and
				// StaminaWaitingTime all measure by this span.
				healTimeSpan = new TimeSpan(0, 10, 0);
				startHealTime = new DateTime();
				startHealFlg = false;
			}
		}
	}
	#endregion

	//コールバック(非同期でデータがサーバーから取得されたかを判定する)
	public delegate void CallBackData(ReturnData value);

	#region ニフティのデータストアSDKユーザー独自の設定項目を変更可能
	/// <summary>
	/// AccessStart turns its enabled flag on, and AccessEnd turns it off at the end of every call.
	/// </summary>
	[SerializeField]
	private NCMB.NCMBSettings ncmbSettings;
	#endregion
}
