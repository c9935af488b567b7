// The start's levels: what the Unity scenes held, built with the project's real classes. Scene art and wiring
// are missing, so each object comes from a blank placeholder prefab (Resources.Load), and only what a
// placeholder can't give is set here.
using System.Reflection;
using UnityEngine;

/// <summary>
/// Boot registers BuildMain and BuildVRClassroom with Engine under the level names, runs Prefabs
/// once to edit loaded prefab assets, and then creates the Scene_Loading object. Most helpers here
/// change assets returned by Resources.Load without instantiating them, so later clones of those
/// prefabs carry the changes. Private fields are read and written by name through reflection.
/// </summary>
public static class Levels
{
	public const string MAIN_LEVEL = "Scene_Main";			// Scene_Loading.cs と Scene_VRClassroom.cs が読むレベル
	public const string VR_LEVEL = "Scene_VRClassroom";
	/// <summary>
	/// PARTY_DESK serves both the party goal checks and the distance check placed at z = 6 / 2 = 3,
	/// the desk's far edge.
	/// </summary>
	static readonly Vector3 PARTY_DESK = new Vector3(6f, 0f, 6f);	// パーティの机 (幅 x、奥行き z): コードにないので、強く弾くと端から落ちる大きさ

	/// <summary>プレイヤーの起動: 最初のレベル (Scene_Loading) を作る</summary>
	public static void Boot()
	{
		// Both builders are registered and Prefabs has run before Scene_Loading is added, because
		// AddComponent runs that component's Awake immediately.
		Engine.RegisterLevel(MAIN_LEVEL, BuildMain);
		Engine.RegisterLevel(VR_LEVEL, BuildVRClassroom);
		Prefabs();
		new GameObject("Scene_Loading").AddComponent<Scene_Loading>();
	}

	static GameObject Add(string prefab, Transform parent)
	{
		// Instantiate clones the loaded asset. Renaming the clone to the resource name drops
		// Unity's "(Clone)" suffix, and a null parent leaves the clone at the scene root.
		GameObject go = (GameObject)Object.Instantiate(Resources.Load(prefab));
		go.name = prefab;
		go.transform.parent = parent;
		return go;
	}

	static FieldInfo Field(object target, string field)
	{
		System.Type type = target.GetType();
		while (type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) type = type.BaseType;	// 基底クラスの private も
		return type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}
	static void Set(object target, string field, object value) { Field(target, field).SetValue(target, value); }
	/// <summary>
	/// Get casts the boxed field value, so T must match the field's type.
	/// </summary>
	static T Get<T>(object target, string field) { return (T)Field(target, field).GetValue(target); }

	// プレファブに空の子を count 個作る
	static GameObject[] Children(Component prefab, string name, int count)
	{
		// Child i is named name + i, so ("mTurnObj", 4) gives mTurnObj0 to mTurnObj3. SetParent
		// with false keeps each new object's zero local position, so every child sits on the
		// parent's origin.
		GameObject[] list = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			list[i] = new GameObject(name + i);
			list[i].transform.SetParent(prefab.transform, false);
		}
		return list;
	}

	static Transform[] Anchors(Component prefab, string name, int count)
	{
		// ConvertAll keeps index order, so anchor i is the child named name + i.
		return System.Array.ConvertAll(Children(prefab, name, count), go => go.transform);
	}

	// プレファブの子に部品のプレファブを置く: placeholder なので空の値が入る (名前が部品の型名ならその部品付き)
	static T Part<T>(Component prefab, string name) where T : Component
	{
		// The path is the parent's GameObject name, a slash and the part name, for example
		// Scene_Challenge/Challenge_StageManager. The loaded object itself is reparented without
		// Instantiate, and its T component is returned.
		GameObject go = (GameObject)Resources.Load(prefab.name + "/" + name);
		go.transform.SetParent(prefab.transform, false);
		return go.GetComponent<T>();
	}

	static T[] Parts<T>(Component prefab, string name, int count) where T : Component
	{
		T[] list = new T[count];
		// Part i is loaded as name + i, so ("PlayerMark", 4) loads PlayerMark0 to PlayerMark3
		// under the parent's name.
		for (int i = 0; i < count; i++) list[i] = Part<T>(prefab, name + i);
		return list;
	}

	// 数字の 4 色 (NumberSpriteManager.FONT_TYPE の順)
	static tk2dSpriteCollectionData[] NumberFonts()
	{
		tk2dSpriteCollectionData[] fonts = new tk2dSpriteCollectionData[4];
		// Casting i to FONT_TYPE and concatenating puts the enum member's name into the path for
		// values 0 to 3. Each call builds a new array over the same loaded assets.
		for (int i = 0; i < 4; i++) fonts[i] = Resources.Load<tk2dSpriteCollectionData>("Font/Number" + (NumberSpriteManager.FONT_TYPE)i);
		return fonts;
	}

	// 机の代わり: 当たり判定 (箱) を付け、重力なしで支えて摩擦 (値はコードにないので呼ぶ側が決める) で止める
	static void Hold(Rigidbody body, float drag)
	{
		// With gravity off, the body is not pulled down, and drag slows its linear velocity every
		// physics step until it stops. Each call adds one more BoxCollider to the GameObject.
		body.useGravity = false;
		body.drag = drag;
		body.gameObject.AddComponent<BoxCollider>();
	}

	// 机 (中心 center、size の x が幅、z が奥行き) の左右 (ends なら手前と奥も) のすぐ外に "GoalCheck" の当たり判定。
	// 駒 (1 の箱) の中心が端を越えると重なる。厚さ 100 は弾いた駒が止まる所まで届く
	static void GoalChecks(Transform desk, Vector3 center, Vector3 size, bool ends)
	{
		const float THICK = 100f;
		// Sides 0 and 1 are the left and right checks. Sides 2 and 3, made only when ends is true,
		// are the near and far checks. Even sides take sign -1 and odd sides +1.
		for (int side = 0; side < (ends ? 4 : 2); side++)
		{
			BoxCollider check = new GameObject("GoalCheck" + side) { tag = "GoalCheck" }.AddComponent<BoxCollider>();
			check.isTrigger = true;
			check.transform.SetParent(desk, false);
			float sign = side % 2 == 0 ? -1f : 1f;
			if (side < 2)
			{
				// For the 6 by 6 party desk at the origin, side 0 is centred at x = -(3 + 0.5 +
				// 50) = -53.5, so its box spans -103.5 to -3.5. With ends, the depth grows by 200,
				// so the side boxes also cover the corners.
				check.transform.localPosition = center + new Vector3(sign * (size.x / 2 + 0.5f + THICK / 2), 0f, 0f);	// 左右
				check.size = new Vector3(THICK, THICK, size.z + (ends ? 2 * THICK : 0f));
			}
			else
			{
				// The same spacing applies along z: for the 6 by 6 desk the boxes sit at z = ±53.5
				// and are 7 wide, the desk width plus 0.5 on each side.
				check.transform.localPosition = center + new Vector3(0f, 0f, sign * (size.z / 2 + 0.5f + THICK / 2));	// 手前と奥
				check.size = new Vector3(size.x + 1f, THICK, THICK);
			}
		}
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

		// Camera.main finds the camera through the MainCamera tag.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.parent = root;

		// The ten managers are instantiated under root in list order, then SceneManager; each
		// clone keeps its prefab name through Add.
		foreach (string manager in new[] { "AdManager", "AudioManager", "TouchManager", "GlobalCameraManager", "ScreenShotManager", "NiftyNetwork", "Tk2dDialogManager", "HelpDialog", "ToastManager", "GlobalEraserManager" })
			Add(manager, root);
		Add("SceneManager", root);
		Add("GameCenterManagerCustom", null);	// DontDestroyOnLoad する一番上の物
	}

	/// <summary>プレファブ (placeholder) の、空では足りない所。プレファブは起動中ずっと同じ物なので一度だけ</summary>
	static void Prefabs()
	{
		// 広告: ハウス広告の画像 (7 枚ずつ) は空の配列では足りない
		Resources.Load<AdManager>("AdManager").mNativeHouseAd = Textures(7);
		Resources.Load<AdManager>("AdManager").mNativeHouseAdEn = Textures(7);
		// ダイアログ: 背景が出ていると開いている扱いなので、閉じた状態から始める
		Resources.Load<HelpDialog>("HelpDialog").GetComponentInChildren<tk2dSpriteController>().gameObject.SetActive(false);
		// Resources.Load returns the same asset on each call, so this change stays on the
		// SceneManager prefab that BuildMain instantiates.
		Resources.Load<SceneManager>("SceneManager").GetComponentInChildren<FinishDialog>().GetComponentInChildren<tk2dSpriteController>().gameObject.SetActive(false);

		// タイトル: 4 つの消しゴムのアニメーションと 2 つの当たりエフェクト
		Scene_Title title = Resources.Load<Scene_Title>("Scene_Title");
		// This makes four children, eraserSprite0 to eraserSprite3, and two children,
		// eraserHitEffect0 and eraserHitEffect1, all on the title prefab's origin.
		title.eraserSprite = Children(title, "eraserSprite", 4);
		title.eraserHitEffect = Children(title, "eraserHitEffect", 2);

		// RankingDialog and RankingRankObject both edit the GoEraserRanking prefab: the first sets
		// its colours, list sprites and links, and the second sets its rankObject field.
		MainScene();
		VrHelpAndScreenShot();
		RankingDialog();
		GoEraserScene();
		ChallengeScene();
		SingleAreaSelectScene();
		NameEntry();
		DialogButtons();
		RankingRankObject();
	}

	/// <summary>タイトルの VR のヘルプとスクリーンショットの画像のダイアログ</summary>
	static void VrHelpAndScreenShot()
	{
		// VR のヘルプ: 背景が出ていると開いている扱いなので、閉じた状態から始める
		Resources.Load<Scene_Title>("Scene_Title").GetComponentInChildren<VrHelpDialog>().GetComponentInChildren<tk2dSpriteController>().gameObject.SetActive(false);
		// 画像のダイアログ: プレファブの閉じるボタンがないので tk2d のボタンを置き、ScreenShotManager に閉じさせる (メソッド名はこちらで決めた)
		ScreenShotManager screenShot = Resources.Load<ScreenShotManager>("ScreenShotManager");
		tk2dButton close = new GameObject("CloseButton").AddComponent<tk2dButton>();
		// Find matches only a direct child named mDialog; with false, the button keeps a zero
		// local position under it.
		close.transform.SetParent(screenShot.transform.Find("mDialog"), false);
		close.targetObject = screenShot.gameObject;
		// tk2dButton sends the message named in messageName to targetObject when pressed, so the
		// press reaches ScreenShotManager's ClickCloseButton.
		close.messageName = "ClickCloseButton";
	}

	/// <summary>名前の入力: 入力欄は打った文字を mUserNameInput (RankingEntryManager が毎フレーム名前に写す) に見せ、
	/// 文字が変わる度に InputCheck が禁止語を消す (プレファブの入力欄の On Value Changed の呼び出し)</summary>
	static void NameEntry()
	{
		RankingEntryManager entry = Resources.Load<Scene_Title>("Scene_Title").GetComponentInChildren<RankingEntryManager>();
		// mInputField and mUserNameInput are read through Field, so they can be private, including
		// on a base class of RankingEntryManager.
		UnityEngine.UI.InputField field = Get<UnityEngine.UI.InputField>(entry, "mInputField");
		// textComponent is the Text the InputField writes the typed string into, here the same
		// Text the entry manager holds as mUserNameInput.
		field.textComponent = Get<UnityEngine.UI.Text>(entry, "mUserNameInput");
		field.onValueChanged.AddPersistentListener(field.GetComponent<InputCheck>().Check);	// placeholder の InputCheck の入力欄はこの InputField
	}

	/// <summary>選択ダイアログのボタンは mButtonAnchor の子に作られ、三つ上 (Tk2dDialogManager) に押されたことを送る:
	/// アンカーはダイアログの絵 (mDialog) の下 (一緒に拡大縮小する)</summary>
	static void DialogButtons()
	{
		Tk2dDialogManager dialogs = Resources.Load<Tk2dDialogManager>("Tk2dDialogManager");
		// With false, the anchor's local position, rotation and scale values stay the same but are
		// now measured in mDialog's space, so scaling mDialog also scales the buttons.
		dialogs.mButtonAnchor.SetParent(dialogs.mDialog.transform, false);
	}

	/// <summary>ランキングの rankObject (プライバシーポリシーのボタンはこれが出てから効く) は、受信すると有効になる一覧の rankObj</summary>
	static void RankingRankObject()
	{
		GoEraserRanking dialog = Resources.Load<GoEraserRanking>("GoEraserRanking");
		// The prefab's own rankObject is read and destroyed first. The field is then pointed at
		// the list's rankObj, so both components refer to one GameObject.
		Object.DestroyImmediate(Get<GameObject>(dialog, "rankObject"));
		Set(dialog, "rankObject", Get<GameObject>(dialog.GetComponentInChildren<Ranking_ItemManager>(), "rankObj"));
	}

	/// <summary>ランキング: ダイアログは別のプレファブから作られ、一覧 (InfiniteScroll) は受信してから有効になる</summary>
	static void RankingDialog()
	{
		GoEraserRanking dialog = Resources.Load<GoEraserRanking>("GoEraserRanking");
		dialog.DialogColor = new[] { Color.white, Color.yellow };	// 今日, 昨日
		Ranking_ItemManager list = dialog.GetComponentInChildren<Ranking_ItemManager>();
		InfiniteScroll scroll = list.GetComponent<InfiniteScroll>();
		// Disabling the component leaves its GameObject active; only InfiniteScroll's own updates
		// stop until it is enabled again.
		scroll.enabled = false;
		scroll.itemPrototype.sizeDelta = new Vector2(600f, 100f);	// 行の見本: 高さ 100 の Ranking_Item
		scroll.itemPrototype.GetComponent<Ranking_Item>();
		// Set stores each array by reflection: one band sprite here, three crown sprites and six
		// eraser sprites below.
		Set(list, "mMyRankBandTex", new[] { new Sprite() });
		Set(list, "crownSprite", new[] { new Sprite(), new Sprite(), new Sprite() });
		Set(list, "eraserSprite", new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() });	// サブキャラ 6 人
		// The title's Ranking and the result's Ranking each lose their own GoEraserRanking child
		// and are pointed at the one dialog asset loaded above.
		foreach (Ranking ranking in new[] { Resources.Load<Scene_Title>("Scene_Title").GetComponentInChildren<Ranking>(), Resources.Load<GoEraserResultManager>("GoEraserResult").GetComponentInChildren<Ranking>() })
		{
			Object.DestroyImmediate(ranking.GetComponentInChildren<GoEraserRanking>().gameObject);
			Set(ranking, "goEraserRanking", dialog);
		}
	}

	/// <summary>ゴー消し (Scene_GoEraser): 消しゴムと床の管理、端のアンカーでつなぐコース、ゴールの当たり判定、クリアの花火</summary>
	static void GoEraserScene()
	{
		Scene_GoEraser scene = Resources.Load<Scene_GoEraser>("Scene_GoEraser");
		// GetComponentInChildren checks the scene object first and then its children, and returns
		// the first Camera it finds on an active GameObject.
		Camera stageCamera = scene.GetComponentInChildren<Camera>();
		GoEraserPlayerManager player = scene.stageManager.GetComponent<GoEraserPlayerManager>();
		Object.DestroyImmediate(player.transform.Find("stageCamera").gameObject);	// カメラはシーンの一つ
		Set(player, "stageCamera", stageCamera);
		Set(player, "startWordBobble", Children(player, "startWordBobble", 2));
		Transform word = player.screenManager.goEraserWordObj.transform;	// 落ちた時の吹き出し: 文字とキャラの絵
		// Part builds each path from the word object's name, so these calls load that name plus
		// /Text and /SubChara and place them under it. The returned components are not kept.
		Part<TextMesh>(word, "Text");
		Part<tk2dSprite>(word, "SubChara");
		GoEraserFloorManager floor = scene.stageManager.GetComponent<GoEraserFloorManager>();
		Set(floor, "floorObj", Anchors(floor, "floorObj", 2));
		GoEraserResultManager result = Resources.Load<GoEraserResultManager>("GoEraserResult");
		Set(result, "clearSpriteAnchor", Anchors(result, "clearSpriteAnchor", 2));	// クリア, 失敗

		// クリアの花火はゴールで別のプレファブから作られ、3 種類の花火を打ち上げる
		FireWorksManager fireworks = Resources.Load<FireWorksManager>("FireWorksManager");
		// ConvertAll maps 0, 1 and 2 to the GameObjects of Fireworks0 to Fireworks2, in that
		// order.
		fireworks.mFireworksEffectPref = System.Array.ConvertAll(new[] { 0, 1, 2 }, i => Resources.Load<FireworksExploEffect>("Fireworks" + i).gameObject);
		Object.DestroyImmediate(player.GetComponentInChildren<FireWorksManager>().gameObject);
		// The player's own FireWorksManager child is destroyed first, and the field then refers to
		// the separate FireWorksManager prefab edited just above.
		Set(player, "clearFireWorksEffect", fireworks);

		// ステージ (今日のステージ StageGroup_0～65、スタート、ゴール): 幅 4、長さ 10 の机 (値はコードにない)。その左右に落ちる所。
		// 消しゴムはステージの原点より 1.2 上 (GoEraserStageManager の -1 と -2.2)。ゴールのステージは全体が "Goal" の当たり判定
		Vector3 course = new Vector3(4f, 0f, 10f), middle = new Vector3(0f, 1.2f, 5f);
		// Indexes 0 to 65 are StageGroup_0 to StageGroup_65, 66 is the start stage and 67 the goal
		// stage, 68 stages in all.
		for (int i = 0; i < 68; i++)
		{
			GoEraserStageObject stage = Resources.Load<GoEraserStageObject>(i < 66 ? "StageGroup_" + i : i == 66 ? "GoEraserStartStage" : "GoEraserGoalStage");
			new GameObject("AnchorStart").transform.SetParent(stage.transform, false);
			new GameObject("AnchorEnd").transform.SetParent(stage.transform, false);
			// AnchorStart stays at the stage origin; AnchorEnd is moved to z = course.z = 10, the
			// far end of the course.
			stage.transform.Find("AnchorEnd").localPosition = new Vector3(0f, 0f, course.z);
			// With ends false, only the two side checks are made: each is centred at x = ±(2 + 0.5
			// + 50) = ±52.5, y 1.2, z 5, and is 100 by 100 by 10.
			GoalChecks(stage.transform, middle, course, false);
		}
		BoxCollider goal = new GameObject("Goal") { tag = "Goal" }.AddComponent<BoxCollider>();
		goal.isTrigger = true;
		goal.transform.SetParent(Resources.Load<GoEraserStageObject>("GoEraserGoalStage").transform, false);
		goal.transform.localPosition = middle;
		// Centred on middle (0, 1.2, 5), the 4 by 2 by 10 box spans x -2 to 2, y 0.2 to 2.2 and z
		// 0 to 10, the whole course of the goal stage.
		goal.size = new Vector3(course.x, 2f, course.z);

		// 消しゴムくんとサブキャラ 6 人: 机の代わりに支えて摩擦で止める
		foreach (string name in new[] { "Keshigomu-kun", "Ichigo-chan", "Jougi-kun", "Enpitsu-kun", "AkaEnpitsu-kun", "Fudebako-kun", "Inazuman" })
			Hold(Resources.Load<EraserKunScript>(name).rigidbody, 2f);
	}

	/// <summary>チャレンジ (シーンオブジェクト Scene_Challenge) とパーティ選択: ステージとプレイヤーの管理、ステージ一覧、ターンの演出、結果画面</summary>
	static void ChallengeScene()
	{
		Scene_Challenge scene = Resources.Load<Scene_Challenge>("Scene_Challenge");
		// The result of Part is not kept; the call only places
		// Scene_Challenge/Challenge_StageManager under the scene.
		Part<Challenge_StageManager>(scene, "Challenge_StageManager");
		Challenge_PlayerManager players = Part<Challenge_PlayerManager>(scene, "Challenge_PlayerManager");
		tk2dSpriteController[] marks = Parts<tk2dSpriteController>(players, "PlayerMark", 4);	// 4 人まで: いるプレイヤーの分だけ出る
		foreach (tk2dSpriteController mark in marks) mark.gameObject.SetActive(false);
		Set(players, "mPlayerMark", marks);
		// ターンの演出: 4 つ目の部品がアイコン (少し透過)
		TurnCutInProduction cutIn = Resources.Load<TurnCutInProduction>("Production/TurnCutInProduction");
		Transform cutInObj = cutIn.mTurnCutInObj.transform;
		// Array order sets the index: Back is 0, Frame 1, PlayerNo 2 and EraserIcon 3.
		cutIn.mTurnCutInParts = new[] { Part<tk2dSpriteController>(cutInObj, "Back"), Part<tk2dSpriteController>(cutInObj, "Frame"), Part<tk2dSpriteController>(cutInObj, "PlayerNo"), Part<tk2dSpriteController>(cutInObj, "EraserIcon") };
		// 机が消しゴムを支えて摩擦で止める: 摩擦の値はコードにないので、メインと同じく滑りは 1.5 (一番強く弾くと机の外まで 6.7 進む)、回転は 3
		foreach (int no in System.Enum.GetValues(typeof(Challenge_Data.EraserType)))
		{
			Rigidbody eraser = Resources.Load<Rigidbody>("Eraser/Eraser" + no);
			Hold(eraser, 1.5f);
			eraser.angularDrag = 3f;
		}

		// ステージ一覧はパーティ選択とチャレンジの両方で使うので、タイトルの後に作る管理部品 (別のプレファブ) の中にある
		SceneManager sceneManager = Resources.Load<SceneManager>("SceneManager");
		Transform managers = ((GameObject)Resources.Load("OtherManagerAnchor")).transform;
		// The SceneManager prefab's child named mOtherManagerAnchorPref is destroyed, and the
		// field then holds the separate OtherManagerAnchor asset instead.
		Object.DestroyImmediate(sceneManager.transform.Find("mOtherManagerAnchorPref").gameObject);
		Set(sceneManager, "mOtherManagerAnchorPref", managers.gameObject);
		// ポイント獲得のダイアログ: 開くまで隠れ、所持ポイントは同じ数字 4 色、報酬の置き場所は動画あり・なしの 2 つ
		PointGetManager points = Part<PointGetManager>(managers, "PointGetManager");
		foreach (string hidden in new[] { "mDialogAnchor", "mTouchBlock" }) points.transform.Find(hidden).gameObject.SetActive(false);
		points.GetComponentInChildren<NumberSpriteManager>().mFont = NumberFonts();
		Set(points, "mRewradAnchor", Children(points, "mRewradAnchor", 2));
		Challenge_StageList list = Part<Challenge_StageList>(managers, "Challenge_StageList");
		// ステージ名と数はコードから読めないので、対戦・協力とも 1 エリアに Stage00～05。どれも 2 人用 (既定) で机の中央の左右に立つ
		foreach (string mode in new[] { "Battle", "Coop" })
		{
			// Each area holds CHALLENGE_ONESET_NUM stage names, which the loop fills.
			Challenge_StageList.AreaStageList area = new Challenge_StageList.AreaStageList(Challenge_Data.CHALLENGE_ONESET_NUM);
			for (int i = 0; i < area.stageNameList.Length; i++)
			{
				// D2 pads to two digits: in the Battle pass, i = 3 gives Stage03, loaded from
				// PartyModeStage/Battle/Area00/Stage03.
				area.stageNameList[i] = "Stage" + i.ToString("D2");
				PartyMode_Stage stage = Resources.Load<PartyMode_Stage>("PartyModeStage/" + mode + "/Area00/" + area.stageNameList[i]);
				// The array length follows stage.playerNum, and the next two lines write indexes 0
				// and 1, so playerNum must be at least 2. Any anchors beyond 1 stay at the stage
				// origin.
				stage.playerAnchor = Children(stage, "playerAnchor", stage.playerNum);
				stage.playerAnchor[0].transform.localPosition = new Vector3(-1f, 0f, 0f);
				stage.playerAnchor[1].transform.localPosition = new Vector3(1f, 0f, 0f);
				// With ends true, all four checks are made around the 6 by 6 desk: the sides at x
				// = ±53.5 and 206 deep, the near and far checks at z = ±53.5 and 7 wide.
				GoalChecks(stage.transform, Vector3.zero, PARTY_DESK, true);
				stage.stopTimeLimit = 4f;	// 止まったとみなすまでの秒 (コードにない): 一番強く弾いた消しゴムもこの摩擦で 3.1 秒で止まる
				// Battle rules depend on whether the index i is even or odd; every Coop stage gets
				// the same target.
				if (mode == "Battle") PartyBattleRule(stage, i);
				else PartyCoopTarget(stage);
			}
			(mode == "Battle" ? list.partyModeBattleStageList : list.partyModeCoopStageList).Add(area);
		}
		// パーティ選択: ページのボタン (名前の番号がステージ番号) と所持ポイントの数字 4 色
		PartyModeSelectPage page = Resources.Load<PartyModeSelectPage>("Page/PartyModeSelectPage");
		// The buttons are loaded under the page's name as Button0 onward, one per stage of the
		// set.
		Set(page, "buttonList", Parts<PartyModeSelectButton>(page, "Button", Challenge_Data.CHALLENGE_ONESET_NUM));
		Scene_PartyModeSelect select = Resources.Load<Scene_PartyModeSelect>("Scene_PartyModeSelect");
		ScrollManager scroll = select.GetComponentInChildren<ScrollManager>();
		scroll.mScrollTypeHorizon = ScrollManager.SCROLL_TYPE.LEFT;	// ページは右に並び、左へ送ってアンカーに止まる
		scroll.AUTO_SCROLL_FLG = true;
		scroll.AUTO_SCROLL_SPEED = 6f;	// 速さはコードにない: 1 フレームに残りの約 1 割寄り、ページは約 1 秒で止まる (止まるまでボタンは効かない)
		scroll.mEffectAreaSize = new Vector2(720f, 1280f);	// ドラッグはシングルのエリア選択と同じく画面全体
		// helpDialog is read by reflection as a GameObject and deactivated on the prefab.
		Get<GameObject>(select, "helpDialog").SetActive(false);	// 開いている間はスクロールしないので、閉じた状態から始める
		NumberSpriteManager point = select.GetComponentInChildren<NumberSpriteManager>();
		point.mFont = NumberFonts();

		// 結果画面: クリアと失敗の表示は終わった方だけが出る (クリアの印はクリアの表示の中)。次へのボタンは協力のクリアで出る
		Challenge_Result result = Resources.Load<Challenge_Result>("Challenge/UI/ResultAnchor");
		result.mClearAnchor.SetActive(false);
		result.mFailedAnchor.SetActive(false);
		// With the clear mark under mClearAnchor, it is inactive whenever mClearAnchor is and
		// shows together with it.
		result.mClearMark.transform.SetParent(result.mClearAnchor.transform, false);
		result.mNextButton.SetActive(false);
		// ポーズ画面と複数人勝ちの表示: プレファブの名前がクラス名と違う (または無い) ので部品を付ける
		Resources.Load<Challenge_Pause>("Challenge/UI/PauseAnchor");
		Resources.Load<PartyBattleMultiWInPlayer>("Challenge/UI/PartyBattleMultiWinPlayer");
		// パーティ対戦の結果と順位表: 2～4 人のそれぞれに、出番まで隠れたアンカーと人数分の部品
		PartyBattle_Result board = Resources.Load<PartyBattle_Result>("Challenge/UI/PartyBattleResult");
		GameObject[] anchors = new GameObject[3];
		PartyBattle_Result.SpriteList[] names = new PartyBattle_Result.SpriteList[3], ranks = new PartyBattle_Result.SpriteList[3];
		PartyBattle_Result.EffectList[] effects = new PartyBattle_Result.EffectList[3];
		// n is the player count, and n - 2 maps 2, 3 and 4 to indexes 0, 1 and 2. For n = 3,
		// Result3 gets rp_player0 to rp_player2, rp_rank0 to rp_rank2 and ShowEffect0 to
		// ShowEffect2, and PartyBattleRankData3 gets three Rank, Player and Crown parts.
		for (int n = 2; n <= 4; n++)
		{
			anchors[n - 2] = Part<Transform>(board, "Result" + n).gameObject;
			anchors[n - 2].SetActive(false);
			names[n - 2].sprite = Parts<tk2dSpriteController>(anchors[n - 2].transform, "rp_player", n);
			ranks[n - 2].sprite = Parts<tk2dSpriteController>(anchors[n - 2].transform, "rp_rank", n);
			effects[n - 2].effect = Parts<ParticleSystem>(anchors[n - 2].transform, "ShowEffect", n);
			PartyBattleRankData rankBoard = Resources.Load<PartyBattleRankData>("Challenge/UI/PartyBattleRankData/PartyBattleRankData" + n);
			Set(rankBoard, "rank", Parts<TextMesh>(rankBoard, "Rank", n));
			Set(rankBoard, "playerNo", Parts<tk2dSpriteController>(rankBoard, "Player", n));
			tk2dSpriteController[] crown = Parts<tk2dSpriteController>(rankBoard, "Crown", n);
			foreach (tk2dSpriteController c in crown) c.gameObject.SetActive(false);
			Set(rankBoard, "crown", crown);
		}
		Set(board, "resultAnchor", anchors);
		Set(board, "playerNo", names);
		Set(board, "rankTex", ranks);
		Set(board, "playerShowEffect", effects);
		// Parts with a count of 1 gives one-element arrays holding Confetti0 and Appear0.
		Set(board, "confettiEffect", Parts<ParticleSystem>(board, "Confetti", 1));
		Set(board, "appearEffect", Parts<ParticleSystem>(board, "Appear", 1));
		board.GetComponentInChildren<FireWorksManager>().mFireworksEffectPref = System.Array.ConvertAll(new[] { 0, 1, 2 }, i => Resources.Load<FireworksExploEffect>("Fireworks" + i).gameObject);	// ゴー消しと同じ 3 種類
	}

	/// <summary>シングルのエリア選択: 画面 2 ページの横スクロールと、エリアのボタン (名前の番号がエリア番号) とロックと文字</summary>
	static void SingleAreaSelectScene()
	{
		Scene_SingleAreaSelect select = Resources.Load<Scene_SingleAreaSelect>("Scene_SingleAreaSelect");
		// 2 ページ (右の矢印は 2 ページ目で消える) が右に並び、左へ送ってアンカーに止まる。ページの幅と触れる範囲はコードにないので画面の幅 720 と画面全体
		ScrollManager scroll = select.mScrollManager;
		scroll.mScrollTypeHorizon = ScrollManager.SCROLL_TYPE.LEFT;
		scroll.AUTO_SCROLL_FLG = true;
		scroll.AUTO_SCROLL_SPEED = 6f;	// パーティ選択と同じく約 1 秒で止まる
		// Anchor 0 is the first page at the origin, and anchor 1 sits one page width of 720 to the
		// left, where the second page lines up.
		scroll.mAutoScrollAnchor = new[] { Vector3.zero, new Vector3(-720f, 0f, 0f) };
		scroll.mEndAnchor.transform.localPosition = scroll.mAutoScrollAnchor[1];
		scroll.mEffectAreaSize = new Vector2(720f, 1280f);
		// エンドレスは 55 ステージで一巡し、エリア n は n*5-1 から始まるので 0～11 の 12 エリア (DebugOpenAllArea と同じ)。並びと文字はコードにないので 1 ページ 2 列 3 段、「エリアＮ」
		select.mButton = Parts<SingleAreaSelect_Button>(scroll.mScrollObj.transform, "Button", 12);
		select.mAreaText = new TextMesh[12];
		select.mLockObj = new GameObject[11];	// エリア 0 にはロックがない
		for (int i = 0; i < 12; i++)
		{
			// i / 6 picks the page (offset 0 or 720). Even i go to x -160 and odd i to +160, and
			// (i % 6) / 2 picks the row at y 300, 0 or -300 using integer division. For example, i
			// = 7 is page 1, right column, top row, at (880, 300).
			select.mButton[i].transform.localPosition = new Vector3(i / 6 * 720f + (i % 2 == 0 ? -160f : 160f), 300f - i % 6 / 2 * 300f, 0f);
			select.mAreaText[i] = Part<TextMesh>(select.mButton[i], "mAreaText");
			// The label number is 1-based: i = 11 passes "12" to ConvertToFullWidth.
			select.mAreaText[i].text = "エリア" + StringWidthConverter.ConvertToFullWidth((i + 1).ToString());
			// Lock objects are one index lower than their buttons: button 1's lock is mLockObj[0]
			// and button 11's is mLockObj[10].
			if (i > 0) select.mLockObj[i - 1] = Part<Transform>(select.mButton[i], "Lock").gameObject;
		}
	}

	/// <summary>対戦のステージの中身は机の上の二人でできるルール (ステージ毎の値はコードにない)。
	/// 偶数番は Stage_DistanceCheck: 机の奥の端の中央に近い順 (一人一回)。
	/// 奇数番は Stage_BattleRoyalFantasy: 2 人目が巨大ドラゴンで、どちらかが落ちるまで何度でも弾く</summary>
	static void PartyBattleRule(PartyMode_Stage stage, int no)
	{
		if (no % 2 == 0)
		{
			// PARTY_DESK.z / 2 = 3 puts the check on the far edge of the 6-deep desk centred at
			// the origin. The return skips the odd-stage settings.
			Part<Stage_DistanceCheck>(stage, "DistanceCheck").transform.localPosition = new Vector3(0f, 0f, PARTY_DESK.z / 2);
			return;
		}
		Part<Stage_BattleRoyalFantasy>(stage, "BattleRoyalFantasy");
		// There is one eraser type per player index: player 0 gets NORMAL and player 1 gets
		// BIG_DRAGON.
		stage.eraserType = new[] { Challenge_Data.EraserType.NORMAL, Challenge_Data.EraserType.BIG_DRAGON };
		stage.stockNum = -1;
	}

	/// <summary>協力のステージ: 机の奥寄りの鉛筆 (的) を一人一回ずつのうちに落とせばクリア</summary>
	static void PartyCoopTarget(PartyMode_Stage stage)
	{
		stage.clearType = Challenge_Data.ClearType.TARGET_DROP;
		stage.clearNeedNum = 1;
		Challenge_Object target = Part<Challenge_Object>(stage, "Pencil");
		// Setting tag through the component sets it on the pencil's GameObject.
		target.tag = Challenge_Data.TAG_TARGET;
		// z = 1.5 is halfway from the desk centre to its far edge at 3.
		target.transform.localPosition = new Vector3(0f, 0f, 1.5f);
		Hold(target.rigidbody, 3f);
		stage.objList.Add(target);
	}

	/// <summary>メイン (シーンオブジェクト Scene_Main): 机、消しゴム、画面の管理</summary>
	static void MainScene()
	{
		Scene_Main main = Resources.Load<Scene_Main>("Scene_Main");
		// Both fields of Scene_Main end up referring to the same component.
		MainStageManager stageManager = main.mMainStageManager = main.mMain3DObjectManger;	// 一つの物
		Set(stageManager, "mDeskMaterial", new[] { new Material(), new Material() });
		Vector3 desk = new Vector3(8f, 0f, 10f);	// 机の大きさ (幅 x, 奥行き z) はコードにないので、5 種類とも同じ
		// There are five entries, one per desk kind, all 8 by 10.
		Set(stageManager.GetComponentInChildren<FieldSizeManager>(), "mFieldSizeData", new[] { desk, desk, desk, desk, desk });
		stageManager.mCreateObjPrefName = new string[34];	// 机の上の物 (種類 0～33): 消しゴムと同じく机に支えられ、ぶつかる箱
		for (int i = 0; i < 34; i++)
		{
			// The names run from Object0 to Object33, and index i matches the resource
			// StageObject/Object{i} held on the next line.
			stageManager.mCreateObjPrefName[i] = "Object" + i;
			Hold(Resources.Load<Rigidbody>("StageObject/Object" + i), 3f);
		}

		// 消しゴム: 味方 2 つと敵。ボス演出の子 (Aura_1, par1) を持つ。机の代わりに重力なしで支え、摩擦で滑りと回転を止める。
		// 値はコードにないので、滑りは 1.5 (一番強く弾くと 6.7 進み、3 秒の操作時間のうちにほぼ止まる)、回転は 3
		MainObjectEraser[] eraser = new MainObjectEraser[2 + OnlineEraserSetting.EraserTable.Length];
		for (int i = 0; i < eraser.Length; i++)
		{
			eraser[i] = Resources.Load<MainObjectEraser>(i < 2 ? "MainEraser/FightEraser" + i : "MainEraser/Eraser" + (i - 2));
			// Two children, Aura_1 and par1, each with a ParticleSystem, are placed under
			// mBossEffect at its origin.
			foreach (string effect in new[] { "Aura_1", "par1" }) new GameObject(effect, typeof(ParticleSystem)).transform.SetParent(eraser[i].mBossEffect.transform, false);
			Hold(eraser[i].rigidbody, 1.5f);
			eraser[i].rigidbody.angularDrag = 3f;
		}
		// Only the two fight erasers become eraserPrefab; the others are edited here but not
		// stored in stageManager.
		Set(stageManager, "eraserPrefab", new[] { eraser[0], eraser[1] });

		// 消しゴムの管理 (ストックの表示 4 人 x 5) と画面 (エリア番号の数字 4 色)
		MainEraserManager eraserManager = main.GetComponent<MainEraserManager>();
		eraserManager.mMainStageManager = stageManager;
		// Each child name is the prefix plus an index, for example mStockEraserObj0_0 to
		// mStockEraserObj0_4 for the first player.
		eraserManager.mStockEraserObj0 = Children(eraserManager, "mStockEraserObj0_", 5);
		eraserManager.mStockEraserObj1 = Children(eraserManager, "mStockEraserObj1_", 5);
		eraserManager.mStockEraserObj2 = Children(eraserManager, "mStockEraserObj2_", 5);
		eraserManager.mStockEraserObj3 = Children(eraserManager, "mStockEraserObj3_", 5);
		// ボスを倒した駒からストックへ飛ぶエフェクト (出番まで隠れる) とその行き先、4 人分
		eraserManager.mStockMoveEffect = System.Array.ConvertAll(Children(eraserManager, "mStockMoveEffect", 4), go => go.AddComponent<ParticleSystem>());
		foreach (ParticleSystem effect in eraserManager.mStockMoveEffect) effect.gameObject.SetActive(false);
		eraserManager.mStockEffectMoveAnchor = Anchors(eraserManager, "mStockEffectMoveAnchor", 4);
		MainScreenManager screen = main.mMainScreenObject.GetComponent<MainScreenManager>();
		screen.mAreaNum.mFont = NumberFonts();
		// 4 人分の、出番まで隠れたターンの印、吹き出し (絵と文字)、ストック切れと上限の印
		screen.mTurnObj = Children(screen, "mTurnObj", 4);
		// The mWordObj0 to mWordObj3 parts are loaded for their tk2dSprite and stored as
		// GameObjects. The next line gives each a Text part found under its own name.
		screen.mWordObj = System.Array.ConvertAll(Parts<tk2dSprite>(screen, "mWordObj", 4), sprite => sprite.gameObject);
		Set(screen, "wordText", System.Array.ConvertAll(screen.mWordObj, word => Part<TextMesh>(word.transform, "Text")));
		screen.mNoStockObj = Children(screen, "mNoStockObj", 4);
		screen.mMaxStockIconObj = Children(screen, "mMaxStockIconObj", 4);
		// The four lists are deactivated together, every object in each.
		foreach (GameObject[] list in new[] { screen.mTurnObj, screen.mWordObj, screen.mNoStockObj, screen.mMaxStockIconObj })
			foreach (GameObject go in list) go.SetActive(false);
		// 次のステージの演出: 「NEXT」の文字 2 つと同じ数字 4 色のステージ番号 2 つ、5 ステージ毎の警告の枠 2 つ
		EndlessNextStage next = Resources.Load<EndlessNextStage>("Direction/EndlessNextStage");
		next.mNextText = Parts<TextMesh>(next, "mNextText", 2);
		next.mStageNum = Parts<NumberSpriteManager>(next, "mStageNum", 2);
		// Every mStageNum gets the same font array instance as mAreaNum, not a copy, and so does
		// mGetPointNum below.
		foreach (NumberSpriteManager num in next.mStageNum) num.mFont = screen.mAreaNum.mFont;
		next.mWarningFrame = Parts<tk2dSpriteController>(next, "mWarningFrame", 2);
		next.mWarningFrameAnchor = Anchors(next, "mWarningFrameAnchor", 2);

		// エンドレス失敗の結果: 今回の点数の数字 (同じ 4 色) と、新記録の時だけ出る文字と花丸 (platformNo 0 の一つずつ)
		ResultEndlessFailedManager failed = Resources.Load<ResultEndlessFailedManager>("UI/ResultEndlessFailedAnchor");
		failed.mGetPointNum = Parts<NumberSpriteManager>(failed, "mGetPointNum", 1);
		failed.mGetPointNum[0].mFont = screen.mAreaNum.mFont;
		failed.mTextNewRecord = Parts<tk2dSpriteController>(failed, "mTextNewRecord", 1);
		failed.mHanamaru = Parts<tk2dSpriteController>(failed, "mHanamaru", 1);
		failed.mTextNewRecord[0].gameObject.SetActive(false);
		failed.mHanamaru[0].gameObject.SetActive(false);

		// 開始演出の消しゴム 2 つ
		GameStart start = Resources.Load<GameStart>("Direction/StartDirection");
		// Adding tk2dSpriteController also adds a tk2dSprite, because the class requires one.
		start.mStartEraser = System.Array.ConvertAll(Children(start, "mStartEraser", 2), go => go.AddComponent<tk2dSpriteController>());

		// 机 (Stage_0～38: エンドレスはステージ数で選ぶ): シングルの消しゴムの置き場所 (手前に味方、奥に敵: 強く弾けば敵を奥へ落とせる所)。
		// シングルの 3 つ (味方 2 つの間に敵) は 4 人用の角 0 と 3 (手前の左右) に味方が立つ
		for (int i = 0; i < 39; i++)
		{
			Main_Stage stage = Resources.Load<Main_Stage>("Stage/StageObj/Stage_" + i);
			// Single-mode anchor 0 sits at z -1 on the near side and anchor 1 at z 2.5 toward the
			// far side, both 0.5 up.
			stage.createAnchorSingleMode = Anchors(stage, "createAnchorSingleMode", 2);
			stage.createAnchorSingleMode[0].localPosition = new Vector3(0f, 0.5f, -1f);
			stage.createAnchorSingleMode[1].localPosition = new Vector3(0f, 0.5f, 2.5f);
			stage.createAnchor4Player = Anchors(stage, "createAnchor4Player", 4);
			stage.createAnchor4Player[0].localPosition = new Vector3(-1f, 0.5f, -1f);
			// Only 4-player anchors 0 and 3 are placed; anchors 1 and 2 stay at the stage origin.
			stage.createAnchor4Player[3].localPosition = new Vector3(1f, 0.5f, -1f);
			// For the 8 by 10 desk, the side checks sit at x = ±54.5 and are 210 deep, and the
			// near and far checks sit at z = ±55.5 and are 9 wide.
			GoalChecks(stage.transform, Vector3.zero, desk, true);
		}
	}

	/// <summary>VR 教室のレベル (横画面)</summary>
	public static void BuildVRClassroom()
	{
		// カードボードの下に頭のアンカーと頭 (カメラ)。一眼のときはドラッグで向きを変える
		Cardboard cardboard = Add("Scene_VRClassroom", null).GetComponentInChildren<Cardboard>();
		Transform anchor = new GameObject("cardboardHeadAnchor").transform;
		anchor.parent = cardboard.transform;
		// The GameObject is created with a Camera and then given CardboardHead, which makes the
		// chain Cardboard, cardboardHeadAnchor, CardboardHead.
		CardboardHead head = new GameObject("CardboardHead", typeof(Camera)).AddComponent<CardboardHead>();
		head.transform.parent = anchor;
		CameraControl control = cardboard.gameObject.AddComponent<CameraControl>();
		// The three CameraControl fields are set by name through reflection, so they may be
		// private.
		Set(control, "cardboardMain", cardboard);
		Set(control, "cardboardHead", head);
		Set(control, "cardboardHeadAnchor", anchor);
	}
}
