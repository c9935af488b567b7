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
		System.Type type = target.GetType();
		while (type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) type = type.BaseType;	// 基底クラスの private も
		type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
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

		MainScene();
		RankingDialog();

		Add("SceneManager", root);
	}

	/// <summary>ランキング: ダイアログは別のプレファブから作られ、一覧 (InfiniteScroll) は受信してから有効になる</summary>
	static void RankingDialog()
	{
		GoEraserRanking dialog = Resources.Load<GoEraserRanking>("GoEraserRanking");
		dialog.DialogColor = new[] { Color.white, Color.yellow };	// 今日, 昨日
		Ranking_ItemManager list = dialog.GetComponentInChildren<Ranking_ItemManager>();
		InfiniteScroll scroll = list.GetComponent<InfiniteScroll>();
		scroll.enabled = false;
		scroll.itemPrototype.sizeDelta = new Vector2(600f, 100f);	// 行の見本: 高さ 100 の Ranking_Item
		scroll.itemPrototype.GetComponent<Ranking_Item>();
		Set(list, "mMyRankBandTex", new[] { new Sprite() });
		Set(list, "crownSprite", new[] { new Sprite(), new Sprite(), new Sprite() });
		Set(list, "eraserSprite", new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() });	// サブキャラ 6 人
		foreach (Ranking ranking in new[] { Resources.Load<Scene_Title>("Scene_Title").GetComponentInChildren<Ranking>(), Resources.Load<GoEraserResultManager>("GoEraserResult").GetComponentInChildren<Ranking>() })
		{
			Object.DestroyImmediate(ranking.GetComponentInChildren<GoEraserRanking>().gameObject);
			Set(ranking, "goEraserRanking", dialog);
		}
	}

	/// <summary>メイン (シーンオブジェクト Scene_Main): 机、消しゴム、画面の管理</summary>
	static void MainScene()
	{
		Scene_Main main = Resources.Load<Scene_Main>("Scene_Main");
		MainStageManager stageManager = main.mMainStageManager = main.mMain3DObjectManger;	// 一つの物
		Set(stageManager, "mDeskMaterial", new[] { new Material(), new Material() });
		Set(stageManager.GetComponentInChildren<FieldSizeManager>(), "mFieldSizeData", new[] { new Vector3(8f, 0f, 10f), new Vector3(8f, 0f, 10f), new Vector3(8f, 0f, 10f), new Vector3(8f, 0f, 10f), new Vector3(8f, 0f, 10f) });
		stageManager.mCreateObjPrefName = new string[34];	// 机の上の物 (種類 0～33)
		for (int i = 0; i < 34; i++) stageManager.mCreateObjPrefName[i] = "Object" + i;

		// 消しゴム: 味方 2 つと敵。ボス演出の子 (Aura_1, par1) を持つ
		MainObjectEraser[] eraser = new MainObjectEraser[2 + OnlineEraserSetting.EraserTable.Length];
		for (int i = 0; i < eraser.Length; i++)
		{
			eraser[i] = Resources.Load<MainObjectEraser>(i < 2 ? "MainEraser/FightEraser" + i : "MainEraser/Eraser" + (i - 2));
			foreach (string effect in new[] { "Aura_1", "par1" }) new GameObject(effect, typeof(ParticleSystem)).transform.SetParent(eraser[i].mBossEffect.transform, false);
		}
		Set(stageManager, "eraserPrefab", new[] { eraser[0], eraser[1] });

		// 消しゴムの管理 (ストックの表示 4 人 x 5) と画面 (エリア番号の数字 4 色)
		MainEraserManager eraserManager = main.GetComponent<MainEraserManager>();
		eraserManager.mMainStageManager = stageManager;
		eraserManager.mStockEraserObj0 = Children(eraserManager, "mStockEraserObj0_", 5);
		eraserManager.mStockEraserObj1 = Children(eraserManager, "mStockEraserObj1_", 5);
		eraserManager.mStockEraserObj2 = Children(eraserManager, "mStockEraserObj2_", 5);
		eraserManager.mStockEraserObj3 = Children(eraserManager, "mStockEraserObj3_", 5);
		MainScreenManager screen = main.mMainScreenObject.GetComponent<MainScreenManager>();
		screen.mAreaNum.mFont = new tk2dSpriteCollectionData[4];
		for (int i = 0; i < 4; i++) screen.mAreaNum.mFont[i] = Resources.Load<tk2dSpriteCollectionData>("Font/Number" + (NumberSpriteManager.FONT_TYPE)i);

		// 開始演出の消しゴム 2 つ
		GameStart start = Resources.Load<GameStart>("Direction/StartDirection");
		start.mStartEraser = System.Array.ConvertAll(Children(start, "mStartEraser", 2), go => go.AddComponent<tk2dSpriteController>());

		// 机 (Stage_0～38: エンドレスはステージ数で選ぶ): シングルの消しゴムの置き場所 (手前に味方、奥に敵)
		for (int i = 0; i < 39; i++)
		{
			Main_Stage stage = Resources.Load<Main_Stage>("Stage/StageObj/Stage_" + i);
			stage.createAnchorSingleMode = System.Array.ConvertAll(Children(stage, "createAnchorSingleMode", 2), go => go.transform);
			stage.createAnchorSingleMode[0].localPosition = new Vector3(0f, 0.5f, -3f);
			stage.createAnchorSingleMode[1].localPosition = new Vector3(0f, 0.5f, 3f);
		}
	}

	/// <summary>VR 教室のレベル (横画面)</summary>
	public static void BuildVRClassroom()
	{
		Add("Scene_VRClassroom", null);
	}
}
