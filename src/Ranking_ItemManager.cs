/*
 * Requests challenge rankings from NiftyNetwork and copies each entry's name, time and eraser
 * index into parallel lists. It finds the player's row by user id and serves the rows to
 * InfiniteScroll. mInitFlg keeps setup and row updates inert until the first successful response.
 * Calls run in this order: RequestGetRank, then OnReceiveRank, then OnPostSetupItems, then
 * OnUpdateItem for each visible row. A failed request opens a retry dialog wired to
 * goEraserRanking, and both outcomes show the bottom banner.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// ランキングアイテムのパーツ管理
/// </summary>
[RequireComponent(typeof(InfiniteScroll))]
public class Ranking_ItemManager : UIBehaviour, IInfiniteScrollSetup
{
	//---------------------------------
	// 変数
	//---------------------------------
	[SerializeField]
	private ScrollRect	scrollRect;
	/// <summary>
	/// Cleared in Awake and set only after a successful response. Later results reuse the lists
	/// without clearing it.
	/// </summary>
	private bool mInitFlg;
	/// <summary>
	/// Kept so RestartConnect can repeat the same today-or-overall request.
	/// </summary>
	private bool mToday;

	[Header("スクロールリスト")]
	[SerializeField]
	private InfiniteScroll mInfiniteScroll;

	[SerializeField]
	[Header("自分の順位用帯画像")]
	private Sprite[] mMyRankBandTex;

	[Header("自分の順位テキスト")]
	[SerializeField]
	private Text myRankText;

	[Header("王冠画像")]
	[SerializeField]
	private Sprite[] crownSprite;

	[Header("消しゴム画像")]
	[SerializeField]
	private Sprite[] eraserSprite;

	//R_Itemの親
	[Header("ランキングオブジェクト")]
	[SerializeField]
	private GameObject rankObj;

	[SerializeField]
	private GoEraserRanking goEraserRanking;

	//順位ごとの名前とスコアのリスト
	private List<string> mNameList = new List<string>();
	private List<string> mTimeList = new List<string>();
	private List<int> mEraserList = new List<int>();
	//自分の順位（1番だったら1）
	private int mMyRankNum = -1;

	protected override void Awake()
	{
		base.Awake();
		mInitFlg = false;
	}

	//静的：ランキング取得
	public void RequestGetRank( bool _today )
	{
		mToday = _today;

		// OnReceiveRank is run as the callback with the result.
		SingletonCustom<NiftyNetwork>.Instance.CallGetChallengeRank( mToday, OnReceiveRank );
	}

	private void RestartConnect()
	{
		RequestGetRank( mToday );
	}

	private void CancelConnect()
	{
		Debug.Log( "再送信しない" );
		goEraserRanking.ClickCloseButton();
	}

	//スクロールリスト作成
	public void OnPostSetupItems()
	{
		//情報を取得していなかったら終わる
		if(!mInitFlg)return;

		//プレハブ情報取得
		var	infiniteScroll	= GetComponent<InfiniteScroll>();
		// Hooks row refreshes to OnUpdateItem before the content is sized.
		infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

		scrollRect.movementType = ScrollRect.MovementType.Elastic;

		//リストの縦幅設定
		var	rectTransform					= GetComponent<RectTransform>();
		//	自分で選択したコンテンツサイズを取得
		Vector2		delta	= rectTransform.sizeDelta;
		// The content height is row size times entry count. For example, 120 × 25 gives 2500, and
		// an empty list gives 0.
		delta.y 					= infiniteScroll.ItemScale * mNameList.Count;
		rectTransform.sizeDelta	= delta;
	}

	//登録したアイテムを更新する
	public void OnUpdateItem(int rankCount, GameObject obj)
	{
		//情報を取得していなかったら終わる
		if(!mInitFlg)return;

		// Rows whose index falls outside the fetched list are hidden instead of filled.
		if(rankCount < 0 || rankCount >= mNameList.Count)
		{
			obj.SetActive(false);
		}
		else
		{
			// 王冠
			Sprite _crown;
			// rankCount is a 0-based index, so index 0 is rank 1 and takes crownSprite[0].
			if(rankCount+1 == 1)
			{
				_crown = crownSprite[0];
			}
			else if(rankCount+1 == 2)
			{
				_crown = crownSprite[1];
			}
			else if(rankCount+1 == 3)
			{
				_crown = crownSprite[2];
			}
			else
			{
				_crown = null;
			}
			//自分だったら自分の順位用帯画像をセットする
			// 消しゴム
			Sprite _eraser;
			// An eraser index past the end of the sprite array falls back to sprite 0. For
			// example, with 3 sprites, index 5 shows sprite 0.
			if(mEraserList[rankCount] >= eraserSprite.Length)
			{
				// 一応過去に未実装だった消しゴムか調べる
				_eraser = eraserSprite[0];
			}
			else
			{
				_eraser =  eraserSprite[mEraserList[rankCount]];
			}
			// The band goes to the row where mMyRankNum - 1 equals the index. A rank of 4 marks
			// index 3, and -1 never matches.
			obj.GetComponent<Ranking_Item>().SetData(rankCount+1, mNameList[rankCount],
				mTimeList[rankCount], (mMyRankNum-1 == rankCount) ? mMyRankBandTex[0] : null, _crown, _eraser);
			obj.SetActive(true);
		}
	}

	//ランキングを取得してリストを作成する
	private void OnReceiveRank(NiftyNetwork.ReturnData _data)
	{
		//失敗したら
		if(_data.result ==  NiftyNetwork.RESULT.FALSE)
		{
			//ここで「再度、ダイアログを出して、はい　を押したら再送信　」の処理にしてもう一回このfunctionに飛ばす
			Debug.Log("通信失敗");

			// "はい" calls ShowRanking and "いいえ" calls ClickCloseButton, both on goEraserRanking.
			SingletonCustom<Tk2dDialogManager>.Instance.OpenDialog("通信に失敗しました" + System.Environment.NewLine + "再通信しますか?", 
				new GameObject[] {goEraserRanking.gameObject, goEraserRanking.gameObject}
				, new string[] {"ShowRanking", "ClickCloseButton"}, new string[] {"はい", "いいえ"},
				-1f, false, 0.3f
				);

			//ここでバナー出す処理
			AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );

			return;
		}

		Debug.Log("通信成功");

		//ランキングタブを表示
		rankObj.SetActive(true);

		// The lists are cleared first so a second response replaces the rows instead of appending
		// to them.
		mNameList.Clear();
		mTimeList.Clear();
		mEraserList.Clear();
		mMyRankNum = -1;

		for(int i = 0; i < _data.challengeRank.rankArray.Length; i++)
		{
			mNameList.Add( _data.challengeRank.rankArray[i].userName );
			mTimeList.Add( _data.challengeRank.rankArray[i].record );
			mEraserList.Add( _data.challengeRank.rankArray[i].eraser );

			//自分の順位を取得
			if( _data.challengeRank.rankArray[i].userId == SingletonCustom<NiftyNetwork>.Instance.GetUserId() )
			{
				// Stored as 1-based. If the id appears more than once, the last match wins.
				mMyRankNum = i + 1;
			}
		}

		//自分の順位のテキストを変更する
		goEraserRanking.SetMyRank(mMyRankNum);

		mInitFlg = true;
		// Scrolling is enabled only after the lists are filled.
		mInfiniteScroll.enabled = true;

		OnPostSetupItems();

		//ここでバナー出す処理
		AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );
	}
}
