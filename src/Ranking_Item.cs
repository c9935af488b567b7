/*
 * Fills one ranking row. A rank of -1 or below shows blank, above 9999 shows an out-of-ranking
 * label, and ranks 1–3 replace the number with a crown. The band sprite is used only as a yes/no
 * signal that tints the background. A rank text object named "MyRank" stays visible even for the
 * top three.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ランキングアイテム
/// </summary>
public class Ranking_Item : MonoBehaviour
{
	//---------------------------------
	// 変数
	//---------------------------------
	[Header("順位")]
	[SerializeField]
	private Text mRank;
	[SerializeField]
	[Header("名前")]
	private Text mScore;
	[SerializeField]
	[Header("クリア時間")]
	private Text mDate;
	[Header("自分の順位用帯")]
	[SerializeField]
	private Image mMyRankBand;
	[Header("王冠")]
	[SerializeField]
	private Image mCrown;
	[SerializeField]
	[Header("消しゴム0")]
	private Image mEraser_0;
	[SerializeField]
	[Header("消しゴム1")]
	private Image mEraser_1;
	[Header("消しゴム親")]
	[SerializeField]
	private GameObject mEraser_P;

	public void SetData(int _rank, string _name, string _time, Sprite _myRankBand, Sprite _crown, Sprite _eraser)
	{
		if(_rank <= -1)
		{
			mRank.text = string.Empty;
		}
		else if(_rank > 9999)
		{
			// ランキング外
			mRank.text = "ランク外";
			// The out-of-ranking label gets a smaller font when the language is English.
			if(Define.IsEnglishLanguage()) mRank.fontSize = 22;
		}
		else
		{
			mRank.text = _rank.ToString();
		}

		// Moves the name Text to x = -180 only for the unregistered placeholder name in English.
		if(Define.IsEnglishLanguage() && _name == "未登録") mScore.rectTransform.SetLocalPositionX(-180);

		// 名前記録
		mScore.text = _name;
		mDate.text = _time;
		mDate.gameObject.SetActive(true);
		mDate.text = _time;
		mDate.gameObject.SetActive(true);
		// Only whether the sprite is null matters. The colour (1, 1, 0.62) is about #FFFF9E.
		if(_myRankBand != null)
		{
			//ランキングアイテムに自分が含まれている場合の背景色は、白（#FFFFFF）から薄い黄色（#FFFF9E）に変更
			mMyRankBand.color = new Color(1f, 1f, 0.62f, 1f);
		}
		else
		{
			// Each channel is 255/255, which is opaque white.
			mMyRankBand.color = new Color(255/(float)255, 255/(float)255, 255/(float)255, 255/(float)255);
		}

		// 消しゴム
		mEraser_1.sprite = _eraser;
		// Resizes the image to the sprite's own pixel size, so sprites of different sizes keep
		// their proportions.
		mEraser_1.SetNativeSize();

		if(_rank == 1 || _rank == 2 || _rank == 3)
		{
			mCrown.sprite = _crown;
			mCrown.gameObject.SetActive(true);
			mRank.gameObject.SetActive(false);
		}
		else
		{
			mCrown.gameObject.SetActive(false);
			// Ranks below the top three also shrink the eraser parent to 0.92.
			mRank.gameObject.SetActive(true);

			// 消しゴム小さめ
			mEraser_P.transform.localScale = new Vector3(0.92f, 0.92f, 1);
		}

		// 自分順位用の文字は表示する
		if(mRank.gameObject.name == "MyRank")mRank.gameObject.SetActive(true);
	}
}
