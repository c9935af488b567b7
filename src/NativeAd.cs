/*
 * A UI block that is shown or hidden by toggling its own GameObject. SetHouseAdData fills it with
 * a title, a description and a texture.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ネイティブ広告枠(広告が届かないときの自社アプリ紹介の表示)
/// </summary>
public class NativeAd : MonoBehaviour
{
	//広告タイトル
	[SerializeField]
	private Text mAdTitle;
	//広告詳細
	[SerializeField]
	private Text mAdDescription;
	//広告イメージ
	[SerializeField]
	private RawImage mAdImage;

	public void InitNativeAd()
	{
		// InitNativeAd and HideNativeAd both just deactivate the object.
		gameObject.SetActive(false);
	}

	public void ShowNativeAd()
	{
		gameObject.SetActive(true);
	}

	public void HideNativeAd()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 自社広告の内容を設定 (タップ先の URL はこの表示では使わない)
	/// </summary>
	public void SetHouseAdData(string _title, string _desc, Texture2D _tex, string _url)
	{
		mAdTitle.text = _title;
		mAdDescription.text = _desc;
		mAdImage.texture = _tex;
	}
}
