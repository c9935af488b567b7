/*
 * Test driver for the NiftyNetwork singleton: Update shows its clock every frame, and each public
 * click handler starts a request and logs the outcome in its callback. Every callback checks the
 * result field first and returns early on FALSE, so the payload is only read for other results.
 */
using UnityEngine;

public class NetworkTest : MonoBehaviour {

	/// <summary>時計テキスト</summary>
	[SerializeField]
	private TextMesh clockText;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		clockText.text = SingletonCustom<NiftyNetwork>.Instance.GetClock().ToLongTimeString();
	}

	/// <summary>
	/// 時間をクリック
	/// </summary>
	public void ClickTime () {

		// Results are checked in the order FALSE, OLD_VERSION, SERVER_INFO, SERVER_STOP, and each
		// returns early; only a result matching none of them reaches the success log and the best
		// score read.
		SingletonCustom<NiftyNetwork>.Instance.CallGetTime( ( _data ) => {

			//	失敗した
			if( _data.result == NiftyNetwork.RESULT.FALSE ) {
				Debug.Log( "通信失敗" );
				return;
			}

			//	バージョンが古い
			if( _data.result == NiftyNetwork.RESULT.OLD_VERSION ) {

				Debug.Log( "バージョンが古い" );
				return;
			}

			//	運営からのメッセージを表示
			if( _data.result == NiftyNetwork.RESULT.SERVER_INFO ) {
				Debug.Log( "メッセージを表示" );
				return;
			}

			//	ログインさせたくない
			if( _data.result == NiftyNetwork.RESULT.SERVER_STOP ) {
				Debug.Log( "ログインさせたくない" );
				return;
			}

			//	通信成功
			Debug.Log( "通信成功" );

			Debug.Log( SingletonCustom<NiftyNetwork>.Instance.GetBestScore() );

		} );
	}

	/// <summary>
	/// チャレンジステージをクリック
	/// </summary>
	public void ClickChallengeStage () {
		SingletonCustom<NiftyNetwork>.Instance.CallPlayChallenge( ( _data ) => {

			//	失敗した
			if( _data.result == NiftyNetwork.RESULT.FALSE ) {
				Debug.Log( "通信失敗" );
				return;
			}

			Debug.Log( "通信成功" );

			//	マップデータを文字列化する
			string mapData = string.Empty;
			for( int i = 0; i < _data.challengeStage.stageData.Length; i++ ) {
				// Each value is followed by a comma, so stage data {3,5} is logged as "3,5,".
				mapData += _data.challengeStage.stageData[ i ] + ",";
			}
			Debug.Log( "stageData:" + mapData );

		} );
	}

	/// <summary>
	/// チャレンジランキング送信
	/// </summary>
	public void ClickSendChallengeRanking () {
		SingletonCustom<NiftyNetwork>.Instance.CallSendChallengeRank( "わあああああ" , "05:00.00" , 1 , ( _data ) => {

			//	失敗した
			if( _data.result == NiftyNetwork.RESULT.FALSE ) {
				Debug.Log( "通信失敗" );
				return;
			}
			Debug.Log( "通信成功" );

			//	次のチャレンジステージになったかどうか
			if( _data.result == NiftyNetwork.RESULT.CHANGE_DAY ) {
				Debug.Log( "日付変わったよ" );
			}
		} );
	}

	/// <summary>
	/// チャレンジランキング受信
	/// </summary>
	public void ClickGetChallengeRanking () {
		SingletonCustom<NiftyNetwork>.Instance.CallGetChallengeRank( false , ( _data ) => {

			//	失敗した
			if( _data.result == NiftyNetwork.RESULT.FALSE ) {
				Debug.Log( "通信失敗" );
				return;
			}
			Debug.Log( "通信成功" );

			//	ランキングデータを取得
			string rankText = "順位:\n";

			for( int i = 0 ; i < _data.challengeRank.rankArray.Length ; i++ ) {
				// Ranks come from array position plus one, so index 0 is logged as "1:" followed
				// by its user name.
				rankText += (i + 1) + ":" + _data.challengeRank.rankArray[ i ].userName + "\n";

			}

			Debug.Log( rankText );
		} );
	}

}
