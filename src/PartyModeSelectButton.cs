/*
 * Fills one party-mode stage button from stage data and passes its tap to the parent.
 * SetButtonData colours the player-count badge and frame by mode, sets the label and thumbnail,
 * and toggles the clear mark. ClickButton forwards the button's index.
 */
using UnityEngine;

/// <summary>
/// パーティモード ステージ選択ボタンに必要なデータ
/// </summary>
public class PartyModeSelectButton : MonoBehaviour
{
	/// <summary>
	/// プレイ人数
	/// </summary>
	[SerializeField]
	[Header("プレイ人数")]
	private TextMesh	playNum;
	/// <summary>
	/// プレイ人数背景
	/// </summary>
	[SerializeField]
	[Header("プレイ人数背景")]
	private tk2dSpriteController	playNumBack;

	/// <summary>
	/// サムネイル
	/// </summary>
	[SerializeField]
	[Header("サムネイル")]
	private Renderer	thumbnail;

	/// <summary>
	/// ボタンフレーム
	/// </summary>
	[Header("ボタンフレーム")]
	[SerializeField]
	private tk2dSpriteController	frame;

	/// <summary>
	/// クリアマーク
	/// </summary>
	[Header("クリアマーク")]
	[SerializeField]
	private GameObject	clearMark;


	/// <summary>
	/// Only the battle and co-op types change colours, and any other type keeps the current sprite
	/// colours.
	/// </summary>
	public void SetButtonData(Challenge_Data.ChallengeType _type, PartyMode_Stage _stageData, int _areaNo, int _stageNo)
	{
		//	モードタイプに応じて変更
		switch (_type)
		{
			//	対決モード
			case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE:

				//	2人用仕様
				if( _stageData.playerNum == 2 )
				{
					//	色を黄緑にする
					playNumBack.SpriteColor = new Color32( 131, 194, 20, 255 );
				}
				else
				{
					//	色を赤にする
					playNumBack.SpriteColor = new Color32( 233, 59, 44, 255 );
				}
				// The frame uses the same red as the badge for stages that are not two-player.
				frame.SpriteColor			= new Color32( 233, 59, 44, 255 );
				break;
			//	協力モード
			case Challenge_Data.ChallengeType.PARTY_MODE_COOP:
				//	2人用仕様
				if (_stageData.playerNum == 2)
				{
					//	色をオレンジにする
					playNumBack.SpriteColor		= new Color32(255, 153, 0, 255);
				}
				else
				{
					//	色を青にする
					playNumBack.SpriteColor		= new Color32(6, 112, 226, 255);
				}
				frame.SpriteColor				= new Color32(6, 112, 226, 255);
				break;
		}

		// For playerNum 4 the label reads "4人用".
		playNum.text	= _stageData.playerNum + "人用";

		//	サムネイル画像の設定
		//	ステージを区別する画像
		thumbnail.material.mainTexture	= _stageData.thumbnail;

		if( _type == Challenge_Data.ChallengeType.PARTY_MODE_COOP )
		{
			//	クリアしていたらクリアマークを表示
			clearMark.SetActive( Challenge_Data.GetChallengeClearData( _type, _areaNo, _stageNo ) );
		}
		else
		{
			//	対決モードに関してはクリアの概念がないので非表示に
			clearMark.SetActive(false);
		}
	}

	/// <summary>
	/// ボタンタップ
	/// </summary>
	public void ClickButton()
	{
		// A button named "Button3" sends 3 to ClickButton on its parent object only. Any other
		// characters left in the name make int.Parse throw.
		transform.parent.gameObject.SendMessage("ClickButton", int.Parse(gameObject.name.Replace("Button", string.Empty)));
	}
}
