/*
 * Sets up the global 2D camera once in Awake, letterboxed to the 720×1280 aspect ratio, and shares
 * that viewport with AdManager and with other cameras.
 */
using UnityEngine;

/// <summary>
/// グローバル2Dカメラの管理。基準解像度の縦横比で描画範囲を決め、3Dカメラにも同じ範囲を設定する
/// </summary>
public class GlobalCameraManager : SingletonCustom<GlobalCameraManager>
{
	// 基準解像度(2D画面のワールド座標はこのピクセル単位)
	private const float SCREEN_WIDTH = 720f;
	private const float SCREEN_HEIGHT = 1280f;

	// グローバル2Dカメラ
	[SerializeField]
	private Camera mMainCamera;

	void Awake()
	{
		// 基準より横長なら左右、縦長なら上下を空けて描画範囲を基準の縦横比にする
		float rate = (float)Screen.width / Screen.height * SCREEN_HEIGHT / SCREEN_WIDTH;
		// rate is the screen's aspect ratio divided by the base ratio. A 1440×1920 screen gives
		// 0.75 × 1280 / 720 ≈ 1.33, so the rect is 0.75 wide and starts at x 0.125. A 1080×1920
		// screen gives exactly 1 and gets the full rect.
		mMainCamera.rect = rate > 1f ? new Rect((1f - 1f / rate) / 2f, 0f, 1f / rate, 1f) : new Rect(0f, (1f - rate) / 2f, 1f, rate);
		mMainCamera.orthographic = true;
		// Half of 1280, so the visible height is 1280 world units.
		mMainCamera.orthographicSize = SCREEN_HEIGHT / 2f;

		// 広告アイコンの配置用にゲーム画面のピクセルサイズを渡す
		AdManager.SetGameScreenWidth(Screen.width * mMainCamera.rect.width);
		AdManager.SetGameScreenHeight(Screen.height * mMainCamera.rect.height);
	}

	public GameObject GetMainCamera()
	{
		return mMainCamera.gameObject;
	}

	public float GetWidth()
	{
		return SCREEN_WIDTH;
	}

	public float GetHeight()
	{
		return SCREEN_HEIGHT;
	}

	// シーンのカメラの描画範囲をグローバルカメラに合わせる
	public void SetCameraGlobalRect(Camera _camera)
	{
		_camera.rect = mMainCamera.rect;
	}
}
