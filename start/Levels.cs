// The start's levels: what the Unity scenes held, built with the project's real classes. Scene art and wiring
// are missing, so each object comes from a blank placeholder prefab (Resources.Load), and only what a
// placeholder can't give is set here.
using System.Reflection;
using UnityEngine;

public static class Levels
{
	public const string MAIN_LEVEL = "Scene_Main";			// Scene_Loading.cs と Scene_VRClassroom.cs が読むレベル
	public const string VR_LEVEL = "Scene_VRClassroom";

	/// <summary>プレイヤーの起動: 最初のレベル (Scene_Loading) を作る</summary>
	public static void Boot()
	{
		Engine.RegisterLevel(MAIN_LEVEL, BuildMain);
		Engine.RegisterLevel(VR_LEVEL, BuildVRClassroom);
		new GameObject("Scene_Loading").AddComponent<Scene_Loading>();
	}

	static GameObject Add(string prefab, Transform parent)
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load(prefab));
		go.name = prefab;
		go.transform.parent = parent;
		return go;
	}

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	// プレファブに空の子を count 個作る
	static GameObject[] Children(Component prefab, string name, int count)
	{
		GameObject[] list = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			list[i] = new GameObject(name + i);
			list[i].transform.SetParent(prefab.transform, false);
		}
		return list;
	}

	static Texture2D[] Textures(int count)
	{
		Texture2D[] list = new Texture2D[count];
		for (int i = 0; i < count; i++) list[i] = new Texture2D(2, 2);
		return list;
	}

	/// <summary>SceneManager を持つレベル</summary>
	public static void BuildMain()
	{
		Transform root = new GameObject(MAIN_LEVEL).transform;

		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.parent = root;

		// 広告: ハウス広告の画像 (7 枚ずつ) は空の配列では足りない
		Resources.Load<AdManager>("AdManager").mNativeHouseAd = Textures(7);
		Resources.Load<AdManager>("AdManager").mNativeHouseAdEn = Textures(7);
		// ダイアログ: 背景が出ていると開いている扱いなので、閉じた状態から始める
		Resources.Load<HelpDialog>("HelpDialog").GetComponentInChildren<tk2dSpriteController>().gameObject.SetActive(false);
		Resources.Load<SceneManager>("SceneManager").GetComponentInChildren<FinishDialog>().GetComponentInChildren<tk2dSpriteController>().gameObject.SetActive(false);
		foreach (string manager in new[] { "AdManager", "AudioManager", "TouchManager", "GlobalCameraManager", "ScreenShotManager", "NiftyNetwork", "Tk2dDialogManager", "HelpDialog", "ToastManager", "GlobalEraserManager" })
			Add(manager, root);

		// タイトル: 4 つの消しゴムのアニメーションと 2 つの当たりエフェクト
		Scene_Title title = Resources.Load<Scene_Title>("Scene_Title");
		title.eraserSprite = Children(title, "eraserSprite", 4);
		title.eraserHitEffect = Children(title, "eraserHitEffect", 2);

		Add("SceneManager", root);
	}

	/// <summary>VR 教室のレベル (横画面)</summary>
	public static void BuildVRClassroom()
	{
		Add("Scene_VRClassroom", null);
	}
}
