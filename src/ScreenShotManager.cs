/*
 * Captures the screen into a texture, writes it to persistentDataPath, and shows a saved file in a
 * dialog. SetTexturePath must be called before ShowScreenShot(true), because the dialog reloads
 * the image from that path.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// スクリーンショットの撮影・保存と、撮った画像を見せるダイアログの管理
/// </summary>
public class ScreenShotManager : SingletonCustom<ScreenShotManager>
{
	// 画像を見せるダイアログ
	[SerializeField]
	private GameObject mDialog;
	// 撮った画像を貼るレンダラー
	[SerializeField]
	private Renderer mPicture;
	// 表示する画像の保存先
	private string mTexturePath;

	void Awake()
	{
		// ダイアログは閉じておく
		mDialog.SetActive(false);
	}

	// 画面を_texに読み込んで_ext("JPG"かそれ以外はPNG)で保存し、保存先を返す
	public string Shot(ref Texture2D _tex, string _ext)
	{
		if (_tex == null)
		{
			// A new texture is made only when none is passed in, so a caller can reuse one between
			// shots through the ref parameter.
			_tex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
		}
		_tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		_tex.Apply();

		// The time stamp only goes down to the second, so two shots in the same second go to one
		// file and the later shot replaces the earlier.
		string path = Path.Combine(Application.persistentDataPath, "ScreenShot_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "." + _ext.ToLower());
		// Only the exact string "JPG" selects JPEG encoding; any other value encodes PNG.
		File.WriteAllBytes(path, _ext == "JPG" ? _tex.EncodeToJPG() : _tex.EncodeToPNG());
		return path;
	}

	public string Shot(string _ext)
	{
		Texture2D tex = null;
		return Shot(ref tex, _ext);
	}

	public void SetTexturePath(string _path)
	{
		mTexturePath = _path;
	}

	// 表示するときは保存した画像を読み込んで貼る
	public void ShowScreenShot(bool _flg)
	{
		if (_flg)
		{
			Texture2D tex = new Texture2D(2, 2);
			// LoadImage resizes the 2×2 placeholder texture to the image's own size.
			tex.LoadImage(File.ReadAllBytes(mTexturePath));
			mPicture.material.mainTexture = tex;
		}
		mDialog.SetActive(_flg);
	}

	// ダイアログの閉じるボタン: 閉じて下の画面を続ける。ポーズメニューが開いていればポーズのまま
	public void ClickCloseButton()
	{
		ShowScreenShot(false);
		// Pause is released only when none of these three pause menus is present in the scene.
		if (FindObjectOfType<PauseMenuManager>() == null && FindObjectOfType<GoEraserPauseMenuManager>() == null && FindObjectOfType<Challenge_Pause>() == null)
		{
			StateBaseClass.SetPauseFlg(StateBaseClass.PAUSE_LEVEL.NONE);
		}
	}

	public bool IsDialogFlg()
	{
		return mDialog.activeSelf;
	}
}
