/*
 * Builds each battle stage from a stage number and keeps the spawned pieces so they can be saved
 * or torn down. In single mode, CreateEndlessStage first reads threshold tables to pick the object
 * count, the highest object type, the enemy eraser and the stage prefab. It then calls SetStage to
 * swap in the stage prefab, aim the camera and set the desk material. Next it spawns one eraser
 * per player and hands them to MainEraserManager, then drops desk objects onto five fractional
 * spawn slots of the field. In continue mode, saved transforms, velocities and types are read back
 * from the PlayerPrefs keys that SaveGameObject writes, using the same indices. AllDeleteObject
 * destroys what the last build created.
 */
using UnityEngine;

public class MainStageManager : MonoBehaviour {

    #region field

    /// <summary>
    /// オブジェクト生成位置オフセット値
    /// </summary>
    private const float OBJ_CREATE_OFFSET = 1.8f;

    /// <summary>
    /// フィールドのポジション
    /// </summary>
    private int FRONT_ANCHOR = 0;
    /// <summary>
    /// These anchor indices go to FieldSizeManager.GetPos together with a field size type; the
    /// spawn math here uses the left and front anchors as the field's origin.
    /// </summary>
    private int REAR_ANCHOR = 1;
    private int LEFT_ANCHOR = 2;
    private int RIGHT_ANCHOR = 3;

    /// <summary>
    /// フィールドサイズ管理
    /// </summary>
    [SerializeField, Label("フィールドサイズ")]
    private FieldSizeManager mFieldSizeManager;

    /// <summary>
    /// Field size type 0 to 4, picked from the stage number in CreateEndlessStage. The width and
    /// length below are read from FieldSizeManager for this type, and OnDrawGizmos draws nothing
    /// while the width is still 0.
    /// </summary>
    private int mFieldSizeType;

    private float mFieldWidth;

    private float mFieldLength;

    /// <summary>
    /// エリアステージデータ
    /// </summary>
    public MainStageData mStageData;

    /// <summary>
    /// ステージデータ
    /// </summary>
    private MainStageData.STAGE_DATE mNowStageData;

    /// <summary>
    /// 消しゴム
    /// </summary>
    private MainObjectEraser[] mEraser;

    /// <summary>
    /// Prefab for the eraser being spawned in the current pass of the CreateEndlessStage player
    /// loop; only single mode reassigns it per player.
    /// </summary>
    private MainObjectEraser mCreateEraserPref;

    /// <summary>
    /// 作成オブジェクトプレハブ
    /// </summary>
    private MainObjectBase[] mCreateObjPref;

    /// <summary>
    /// Object prefab names indexed by object type; its length sets the size of the lazily built
    /// prefab cache in CreateObject.
    /// </summary>
    public string[] mCreateObjPrefName;

    /// <summary>
    /// ステージ
    /// </summary>
    private Main_Stage mStageObject;

    /// <summary>
    /// ステージ攻防視点用カメラ
    /// </summary>
    public Camera mStageCamera;

    /// <summary>
    /// 机の色管理用
    /// </summary>
    [SerializeField]
    private Material[] mDeskMaterial;

    /// <summary>
    /// 作成オブジェクト格納用
    /// </summary>
    private MainObjectBase mCreateObj;

    /// <summary>
    /// Size of CAMERA_POS, so stage numbers 0 to 38 can index it.
    /// </summary>
    private const int STAGE_OBJ_NUM = 39;

    /// <summary>
    /// Camera base positions indexed by stage number in SetStage, which adds 6.64 to y and
    /// subtracts 6.76 from z before using the result as the camera's local position.
    /// </summary>
    private Vector3[] CAMERA_POS = new Vector3[STAGE_OBJ_NUM]{
		new Vector3 (0.0f, 1.5f, 0.5f), 
		new Vector3 (0.0f, 4.2f, -0.3f), 
		new Vector3 (0.0f, 4.1f, -0.1f), 
		new Vector3 (0.0f, 8.5f, -0.5f), 
		new Vector3 (0.0f, 9.2f, 0f), 
		new Vector3 (0.0f, 7.1f, -0.3f),
		new Vector3 (0.0f, 4.2f, -0.3f), 
		new Vector3 (0.0f, 4.1f, -0.3f), 
		new Vector3 (0.0f, 2.8f, 0.5f), 
		new Vector3 (0.5f, 5.6f, -0.3f),
		new Vector3 (0.0f, 4.2f, -0.3f), 
		new Vector3 (0.0f, 4.0f, -0.3f), 
		new Vector3 (0.0f, 1.5f, 1.0f), 
		new Vector3 (0.0f, 3.8f, -0.2f), 
		new Vector3 (0.0f, 5.9f, -0.4f),
		new Vector3 (0.0f, 4.1f, -0.3f), 
		new Vector3 (0.0f, 4.2f, -0.4f), 
		new Vector3 (0.0f, 5.2f, -0.2f),
		new Vector3 (0.0f, 4.4f, -0.18f), 
		new Vector3 (0.0f, 2.7f, -0.2f), 
		new Vector3 (0.0f, 2.7f, -0.2f), 
		new Vector3 (0.0f, 4.6f, -0.3f), 
		new Vector3 (0.0f, 3.05f, -0.2f), 
		new Vector3 (0.0f, 4.2f, -0.3f),
		new Vector3 (0.0f, 2.7f, -0.2f), 
		new Vector3 (0.0f, 2.7f, -0.2f), 
		new Vector3 (0.0f, 2.7f, -0.2f), 
		new Vector3 (0.0f, 1.5f, 0.5f), 
		new Vector3 (0.0f, 2.7f, -0.2f),
		new Vector3 (0.0f, 4.7f, -0.2f), 
		new Vector3 (0.0f, 2.7f, -0.2f), 
		new Vector3 (0.0f, 2.7f, -0.2f), 
		new Vector3 (0.0f, 2.7f, -0.2f), 
		new Vector3 (0.0f, 2.7f, -0.2f), 
		new Vector3 (0.0f, 2.7f, -0.2f), 
		new Vector3 (0.0f, 2.7f, -0.2f), 
		new Vector3 (0.0f, 3.7f, -0.2f), 
		new Vector3 (0.0f, 3.7f, -0.2f), 
		new Vector3 (0.0f, 4f, -0.3f)
	};

    /// <summary>
    /// 消しゴム
    /// </summary>
    [SerializeField]
    private MainObjectEraser[] eraserPrefab;

    /// <summary>
    /// Five spawn slots given as fractions of field width (x) and field length (z), measured from
    /// the left and front anchors; slot 2 at (0.5, 0.5) is the centre of the field.
    /// </summary>
    private Vector3[] mEndlessStageCreatePos = new Vector3[5]{ 
		new Vector3 (0.25f, 0f, 0.25f), 
		new Vector3 (0.75f, 0f, 0.25f), 
		new Vector3 (0.5f, 0f, 0.5f), 
		new Vector3 (0.25f, 0f, 0.75f), 
		new Vector3 (0.75f, 0f, 0.75f), 
	};

    /// <summary>
    /// Marks the slots already taken during one CreateEndlessStage call; all are cleared at the
    /// start of that call.
    /// </summary>
    private bool[] mEndlessStageCreateFlg = new bool[5];

    private int mEndlessStageCreatePosNo;

    /// <summary>
    /// At most one of these three flags gets set per stage, which makes object types 15, 16 and 17
    /// mutually exclusive within one stage.
    /// </summary>
    private bool mCreateNoteFlg;

    private bool mCreatePenCaseFlg;

    private bool mCreateDeskPadFlg;

    /// <summary>
    /// 生成オブジェクト最大数
    /// </summary>
    private int MAX_CREATE_NUM = 4;

    /// <summary>
    /// Object count table. The first row whose first column is at least the stage number gives the
    /// count: stage 7 first fits row {10, 3} and gets 3 objects. Stages above 60 keep
    /// MAX_CREATE_NUM.
    /// </summary>
    private int[,] CREATE_NUM_BORDER = new int[10, 2]{ 
		{ 1, 1 }, 
		{ 5, 2 }, 
		{ 10, 3 }, 
		{ 20, 4 }, 
		{ 30, 4 }, 
		{ 35, 4 }, 
		{ 40, 4 }, 
		{ 45, 4 }, 
		{ 50, 4 }, 
		{ 60, 4 }, 
	};

    private int mCreateNum;

    /// <summary>
    /// Highest object type any stage may roll; used as is outside single mode and as the fallback
    /// limit for the type table.
    /// </summary>
    private int MAX_CREATE_TYPE = 33;

    /// <summary>
    /// Type limit table with the same first-match rule: stage 17 first fits row {18, 15}, so types
    /// 0 to 15 can be rolled.
    /// </summary>
    private int[,] CREATE_TYPE_BORDER = new int[24, 2]{ 
		{ 2, 0 }, 
		{ 3, 1 }, 
		{ 4, 2 }, 
		{ 5, 3 }, 
		{ 6, 4 }, 
		{ 7, 5 }, 
		{ 8, 6 }, 
		{ 9, 7 }, 
		{ 10, 8 }, 
		{ 11, 9 }, 
		{ 12, 10 }, 
		{ 13, 11 }, 
		{ 14, 12 }, 
		{ 15, 13 }, 
		{ 16, 14 }, 
		{ 18, 15 }, 
		{ 20, 16 }, 
		{ 21, 17 }, 
		{ 23, 18 }, 
		{ 25, 19 }, 
		{ 26, 20 }, 
		{ 28, 21 }, 
		{ 30, 22 }, 
		{ 32, 23 }, 
	};

    private int mCreateTypeBorder;

    private int mCreateType;

    private int MAX_CREATE_TARGET = 33;

    /// <summary>
    /// Stage numbers wrap every 55 before the enemy and stage tables are searched, so stage 57
    /// reads the same rows as stage 2.
    /// </summary>
    private int LOOP_TARGET_NUM = 55;

    /// <summary>
    /// Enemy eraser table keyed by the wrapped stage number. Its result picks the
    /// GlobalEraserManager eraser for player index 1 and the base mass for enemy scaling; wrapped
    /// stage 2 fits row {3, 1}, giving enemy eraser 1.
    /// </summary>
    private int[,] CREATE_TARGET_BORDER = new int[33, 2]{ 
		{ 1, 0 }, 
		{ 3, 1 }, 
		{ 4, 2 }, 
		{ 6, 3 }, 
		{ 8, 4 }, 
		{ 9, 5 }, 
		{ 11, 6 }, 
		{ 13, 7 }, 
		{ 14, 8 }, 
		{ 16, 9 }, 
		{ 18, 10 }, 
		{ 19, 11 }, 
		{ 21, 12 }, 
		{ 23, 13 }, 
		{ 24, 14 }, 
		{ 26, 15 }, 
		{ 28, 16 }, 
		{ 29, 17 }, 
		{ 31, 18 }, 
		{ 33, 19 }, 
		{ 34, 20 }, 
		{ 36, 21 }, 
		{ 38, 22 }, 
		{ 39, 23 }, 
		{ 41, 24 }, 
		{ 43, 25 }, 
		{ 44, 26 }, 
		{ 46, 27 }, 
		{ 48, 28 }, 
		{ 49, 29 }, 
		{ 51, 30 }, 
		{ 53, 31 }, 
		{ 54, 32 }, 
	};

    private int mCreateTargetBorder;

    private int mCreateTarget;

    /// <summary>
    /// Fallback stage for the stage table; it is never assigned, so it holds 0.
    /// </summary>
    private int DEF_STAGE;

    /// <summary>
    /// Stage prefab table keyed by the wrapped stage number. The second column is the stage number
    /// passed to SetStage: wrapped stage 4 fits row {4, 6} and loads Stage_6.
    /// </summary>
    private int[,] CREATE_STAGE_BORDER = new int[33, 2]{ 
		{ 1, 	 0	 }, 
		{ 3, 	 0	 }, 
		{ 4, 	 6	 }, 
		{ 6, 	 0	 }, 
		{ 8, 	 0	 }, 
		{ 9, 	 7	 }, 
		{ 11, 	 0	 }, 
		{ 13, 	 0	 }, 
		{ 14, 	 8	 }, 
		{ 16, 	 0	 },
		{ 18, 	 1	 }, 
		{ 19, 	 9	 }, 
		{ 21, 	 2	 }, 
		{ 23, 	 2	 }, 
		{ 24, 	 10 }, 
		{ 26, 	 2	 }, 
		{ 28, 	 1	 }, 
		{ 29, 	 12 }, 
		{ 31, 	 2	 }, 
		{ 33, 	 1	 }, 
		{ 34, 	 11 }, 
		{ 36, 	 0	 }, 
		{ 38, 	 2	 }, 
		{ 39, 	 13 }, 
		{ 41, 	 0	 }, 
		{ 43, 	 1	 }, 
		{ 44, 	 14 }, 
		{ 46, 	 0	 }, 
		{ 48, 	 1	 }, 
		{ 49, 	 15 }, 
		{ 51, 	 27 }, 
		{ 53, 	 1	 }, 
		{ 54, 	 38 }, 
	};

    private int mCreateStageBorder;

    private int mCreateStage;

    /// <summary>
    /// Objects spawned by the last CreateEndlessStage call, indexed like the SAVE_OBJECT_* keys;
    /// entry 0 always holds a type 0 object.
    /// </summary>
    private MainObjectBase[] mCreateObject;

    /// <summary>
    /// Online対戦でステージが新しくなる確率
    /// </summary>
    private int ONLINE_NEW_STAGE_PER;

    /// <summary>
    /// Onlineで出てこない
    /// </summary>
    private int[] ONLINE_EXCLUSION_STAGE_NO = new int[ 13 ]{ 3, 4, 5, 10, 11, 13, 14, 15, 20, 24, 26,29,38 };

    private int[] ONLINE_NEW_STAGE_NO = new int[2]{ 17,30 };

    /// <summary>
    /// CheckExclusionStageNo treats every stage number in this list as excluded, on top of the
    /// fixed exclusion list.
    /// </summary>
    private System.Collections.Generic.List<int> mOnlineCreateStageNo = new System.Collections.Generic.List<int>();

    private int[] createEraserNo = new int[3];

    private int mPlayerNum;

    /// <summary>
    /// Retry budget for finding a free slot; it is reset to 20000 before each extra object.
    /// </summary>
    private int mDebug = 20000;

    #endregion


    /// <summary>
    /// オブジェクトを生成します。
    /// </summary>
    /// <param name="_typeNo">生成するオブジェクトの種類</param>
    /// <param name="_createPos">座標</param>
    /// <param name="_createRot">回転</param>
    public MainObjectBase CreateObject(int _typeNo, Vector3 _createPos, Quaternion _createRot
               , int _areaNo)
    {
        // The cache is allocated on first use with one entry per prefab name and filled one type
        // at a time, so each prefab is loaded from Resources at most once.
        if (mCreateObjPref == null)
        {
            mCreateObjPref = new MainObjectBase[mCreateObjPrefName.Length];
        }
        if (mCreateObjPref[_typeNo] == null)
        {
            // Names containing "Pen_" load from the StageObject/RulerBattlePen folder; all others
            // load directly from StageObject.
            mCreateObjPref[_typeNo] = (Resources.Load("StageObject/" + (mCreateObjPrefName[_typeNo].IndexOf("Pen_") < 0 ? "" : "RulerBattlePen/") + mCreateObjPrefName[_typeNo]) as GameObject).GetComponent<MainObjectBase>();
        }

        mCreateObj = Instantiate(mCreateObjPref[_typeNo], _createPos, _createRot) as MainObjectBase;
        // Parenting to this manager makes the later localPosition reads and writes in save and
        // continue relative to it.
        mCreateObj.transform.parent = transform;

        mCreateObj.SetObjectType(_typeNo);

        return mCreateObj;
    }

    public int GetFieldAddNum(int _areaNo, int _stageNo)
    {
        // Stores the looked-up stage data in mNowStageData as a side effect, then returns its
        // field add count.
        mNowStageData = mStageData.GetStageData(_areaNo, _stageNo);

        return mNowStageData.mFieldAddNum;
    }

    /// <summary>
    /// 対戦用ステージを作成します。
    /// </summary>
    /// <param name="_areaNo"></param>
    /// <param name="_stageNo"></param>
    /// <param name="_singleModeFlg"></param>
    /// <param name="_objNum"></param>
    /// <param name="_playerNum"></param>
    public void CreateEndlessStage(int _areaNo, int _stageNo, bool _singleModeFlg
                                , int _objNum = 0, int _playerNum = 3, bool _nextBattle = false)
    {
        if (Scene_Main.IsOnlineBattle())
        {
            SingletonCustom<MainScreenManager>.Instance.ShowOnlineRoundCutIn(false);
        }

        // Per-stage state is reset first, because these flags and slot marks stay on the component
        // between calls.
        mCreateNoteFlg = false;
        mCreatePenCaseFlg = false;
        mCreateDeskPadFlg = false;

        mPlayerNum = _playerNum;

        for (int i = 0; i < mEndlessStageCreateFlg.Length; i++)
        {
            mEndlessStageCreateFlg[i] = false;
        }

        // Only single mode recomputes the count, the type limit, the enemy eraser and the stage
        // from the tables; otherwise these fields keep the values from the previous call.
        if (_singleModeFlg)
        {
            mCreateNum = MAX_CREATE_NUM;

            for (int i = 0; i < CREATE_NUM_BORDER.GetLength(0); i++)
            {
                if (_stageNo <= CREATE_NUM_BORDER[i, 0])
                {
                    mCreateNum = CREATE_NUM_BORDER[i, 1];
                    break;
                }
            }

            mCreateTypeBorder = MAX_CREATE_TYPE;

            for (int i = 0; i < CREATE_TYPE_BORDER.GetLength(0); i++)
            {
                if (_stageNo <= CREATE_TYPE_BORDER[i, 0])
                {
                    mCreateTypeBorder = CREATE_TYPE_BORDER[i, 1];
                    break;
                }
            }

            //	55回で1ループする
            int    rest;
            // The modulo gives 0 for stage 55, which fits the first row of both tables below.
            rest = _stageNo % LOOP_TARGET_NUM;             

            mCreateTargetBorder = MAX_CREATE_TARGET;             
        
            for (int i = 0; i < CREATE_TARGET_BORDER.GetLength(0); i++)
            {
                if (rest <= CREATE_TARGET_BORDER[i, 0])
                {
                    mCreateTargetBorder = CREATE_TARGET_BORDER[i, 1];
                    break;
                }
            }

            mCreateStageBorder = DEF_STAGE;

            for (int i = 0; i < CREATE_STAGE_BORDER.GetLength(0); i++)
            {
                if (rest <= CREATE_STAGE_BORDER[i, 0])
                {
                    mCreateStageBorder = CREATE_STAGE_BORDER[i, 1];
                    break;
                }
            }
        }


        // デバッグ
        if (  MainDebugManager.IsStageDebug() )
        {
            Debug.Log( "デバッ"  );
            // The debug stage replaces the table result before the field size and the prefab are
            // derived from it, so every later step follows the debug stage.
            mCreateStageBorder = MainDebugManager.GetStageNo();
        }

        // Maps the stage number to a field size type: stage 21 uses type 3, stage 29 uses type 4,
        // and any stage not listed falls through to type 0.
        switch (mCreateStageBorder)
        {
            case 0:
            case 8:
            case 12:
            case 13:
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 22:
            case 23:
            case 24:
            case 25:
            case 30:
            case 31:
            case 32:
            case 33:
            case 34:
                mFieldSizeType = 0;
                break;
            case 1:
            case 2:
            case 6:
            case 7:
            case 9:
            case 10:
            case 11:
            case 14:
            case 38:
                mFieldSizeType = 1;
                break;
            case 3:
            case 4:
            case 5:
                mFieldSizeType = 2;
                break;
            case 21:
                mFieldSizeType = 3;
                break;
            case 29:
                mFieldSizeType = 4;
                break;
            default:
                mFieldSizeType = 0;
                break;
        }

        mFieldWidth = mFieldSizeManager.GetFieldWidth(mFieldSizeType);
        mFieldLength = mFieldSizeManager.GetFieldLength(mFieldSizeType);

        // The stage has to exist before the erasers are created, because their spawn transforms
        // come from the newly loaded Main_Stage.
        SetStage(mCreateStageBorder);

        mEraser = new MainObjectEraser[mPlayerNum];

        for (int i = 0; i < mPlayerNum; i++)
        {
            if ( PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
            {
                if ( i == 0 || i == 2 )
                {
                    // On a fresh game, the current puck number is copied into
                    // CalcManager.mCalcInt. On continue, the saved eraser type and color are
                    // restored, and both drop to 0 if that type is not unlocked in the normal
                    // color.
                    if ( PlayerPrefs.GetInt("CONTINUE_FLG") == 0 )
                    {
                        CalcManager.mCalcInt = PuckStatusManager.GetUsePuckNo();
                    }
                    else
                    {
                        PuckStatusManager.SetUsePuckNo( PlayerPrefs.GetInt("SAVE_ERASER_TYPE", 0) );
                        PuckStatusManager.SetUseEraserColor(PlayerPrefs.GetInt("SAVE_ERASER_COLOR_TYPE", 0));
                        if (GameSaveData.IsEraserUnlock(PuckStatusManager.GetUsePuckNo(),
                                                        GameSaveData.ERASER_COLOR_TYPE.NORMAL) == false)
                        {
                            PuckStatusManager.SetUsePuckNo(0);
                            PuckStatusManager.SetUseEraserColor(0);
                        }
                    }

                    if ( i == 0 )
                    {
                        createEraserNo[0] = 0;
                    }
                    else if ( i == 2 )
                    {
                        createEraserNo[2] = 1;
                    }

                    // Player 0 takes eraserPrefab[0] and player 2 takes eraserPrefab[1]. Every
                    // other index takes the GlobalEraserManager eraser for the enemy number.
                    mCreateEraserPref = eraserPrefab[createEraserNo[i]];
                }
                else
                {
                    createEraserNo[1] = mCreateTargetBorder;
                    mCreateEraserPref = SingletonCustom<GlobalEraserManager>.Instance.GetEraser(createEraserNo[1], false);
                }

                // The spawn position comes from the stage's anchor for this player count and
                // index. Players 0 and 2 spawn with identity rotation, while the others copy the
                // anchor's rotation.
                CalcManager.mCalcVector3 = mStageObject.GetCreateEraserTransform(mPlayerNum, i, true).position;

                if ( i == 0 || i == 2)
                {                
                    CalcManager.mCalcQuaternion = Quaternion.identity;
                }
                else
                {
                    CalcManager.mCalcQuaternion = mStageObject.GetCreateEraserTransform(mPlayerNum, i, true).rotation;
                }
            }

            mEraser[i] = Instantiate(mCreateEraserPref, CalcManager.mCalcVector3, CalcManager.mCalcQuaternion) as MainObjectEraser;
            mEraser[i].transform.parent = transform;

            if ( PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
            {
                if (i == 0 || i == 2)
                {
                    // Players 0 and 2 get the mass from the fight status of their eraserPrefab
                    // index; the others start from the selected puck's mass.
                    mEraser[i].rigidbody.mass = PuckStatusManager.GetFightEraserStatus( createEraserNo[i] ).mMass;
                }
                else
                {
                    mEraser[i].rigidbody.mass = PuckStatusManager.GetPuckStatus(PuckStatusManager.GetUsePuckNo()).mMass;
                }
            }

            // Any player that MainEraserManager reports as ended, except index 1, is moved to
            // local x 30, frozen in position and rotation, and switched to the drop state.
            if (SingletonCustom<MainEraserManager>.Instance.IsEndPlayer(i) && i != 1)
            {
                mEraser[i].transform.SetLocalPositionX(30f);

                mEraser[i].rigidbody.constraints = RigidbodyConstraints.FreezePosition
                                                 | RigidbodyConstraints.FreezeRotation;
                mEraser[i].STATE_DROP();
            }
        }

        // The player count is set before the eraser array is handed over. Stock is reset only when
        // _nextBattle is false.
        SingletonCustom<MainEraserManager>.Instance.SetPlayerNum(mPlayerNum);
        SingletonCustom<MainEraserManager>.Instance.SetEraser(mEraser);

        if (!_nextBattle)
        {
            SingletonCustom<MainEraserManager>.Instance.InitStockEraser();
        }

        // Round1制覇後のモードだと、相手の消しゴムが強くなる処理を行わない。
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1 && !GameSaveData.IsRound1Mode())
        {
            int nowScore = 0;
            nowScore = GameSaveData.LoadEndlessNowData();

            // The level is score / 55 + 1. Levels 1 to 3 add 0, 10 or 20 percent of the enemy's
            // base mass, and higher levels stay at 20 percent; a score of 120 gives level 3 and
            // +20 percent.
            CalcManager.mCalcInt = (nowScore / 55) + 1;
            if (CalcManager.mCalcInt <= 3)
            {
                CalcManager.mCalcFloat = (PuckStatusManager.GetPuckStatus(this.GetEnemyEraserNo()).mMass) * ((CalcManager.mCalcInt - 1) * 0.1f);
            }
            else
            {
                CalcManager.mCalcFloat = (PuckStatusManager.GetPuckStatus(this.GetEnemyEraserNo()).mMass) * 0.2f;
            }

            // This writes to mEraser[1], so at least two players are needed, and it replaces the
            // mass set in the spawn loop.
            mEraser[1].rigidbody.mass = (PuckStatusManager.GetPuckStatus(this.GetEnemyEraserNo()).mMass) + CalcManager.mCalcFloat;
        }
        else if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1 && GameSaveData.IsRound1Mode())
        {
            int nowScore = 0;            
            nowScore = GameSaveData.GetRound1NowScore();

            // Round1 mode uses steeper steps: 0, 20 or 40 percent for levels 1 to 3, then 160
            // percent. A score of 60 gives level 2 and +20 percent.
            CalcManager.mCalcInt = (nowScore / 55) + 1;
            if (CalcManager.mCalcInt <= 3)
            {
                CalcManager.mCalcFloat = (PuckStatusManager.GetPuckStatus(this.GetEnemyEraserNo()).mMass) * ((CalcManager.mCalcInt - 1) * 0.2f);
            }
            else
            {
                CalcManager.mCalcFloat = (PuckStatusManager.GetPuckStatus(this.GetEnemyEraserNo()).mMass) * 1.6f;
            }

            mEraser[1].rigidbody.mass = (PuckStatusManager.GetPuckStatus(this.GetEnemyEraserNo()).mMass) + CalcManager.mCalcFloat;
        }

        // Five slots minus the one held back leave four usable slots, matching the largest count
        // in CREATE_NUM_BORDER.
        mCreateObject = new MainObjectBase[mCreateNum];

        // The integer Random.Range excludes its upper bound, so this reserves slot 3 or 4 (z
        // fraction 0.75), and that slot stays empty for the whole stage.
        mEndlessStageCreatePosNo = Random.Range(3, mEndlessStageCreatePos.Length);
        mEndlessStageCreateFlg[mEndlessStageCreatePosNo] = true;

        do
        {
            // Object 0 goes to a random slot among the four still free.
            mEndlessStageCreatePosNo = Random.Range(0, mEndlessStageCreatePos.Length);
        } while (mEndlessStageCreateFlg[mEndlessStageCreatePosNo]);

        mEndlessStageCreateFlg[mEndlessStageCreatePosNo] = true;

        // Slot to world position: slot 2 gives the left anchor + width * 0.5, the front anchor +
        // length * 0.5, and this object's y + 1.8.
        CalcManager.mCalcVector3.x = mFieldSizeManager.GetPos(mFieldSizeType, LEFT_ANCHOR) + mFieldWidth * mEndlessStageCreatePos[mEndlessStageCreatePosNo].x;
        CalcManager.mCalcVector3.z = mFieldSizeManager.GetPos(mFieldSizeType, FRONT_ANCHOR) + mFieldLength * mEndlessStageCreatePos[mEndlessStageCreatePosNo].z;
        CalcManager.mCalcVector3.y = transform.position.y + OBJ_CREATE_OFFSET;

        CalcManager.mCalcQuaternion.eulerAngles = new Vector3(0f, Random.Range(0f, 360f), 0f);

        // The first object is always type 0 and gets a random yaw.
        mCreateObj = CreateObject(0, CalcManager.mCalcVector3, CalcManager.mCalcQuaternion, _areaNo);

        // On continue, the local transform and velocities saved under index 0 replace the random
        // placement; the keys match those in SaveGameObject.
        if ( PlayerPrefs.GetInt("CONTINUE_FLG") == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
        {
            mCreateObj.gameObject.transform.localPosition  = PlayerPrefsCustom.GetVector3("SAVE_OBJECT_POSITION" + 0);
            mCreateObj.gameObject.transform.localEulerAngles = PlayerPrefsCustom.GetVector3("SAVE_OBJECT_ROTATION" + 0);
            mCreateObj.gameObject.rigidbody.velocity = PlayerPrefsCustom.GetVector3("SAVE_OBJECT_VELOCITY" + 0);
            mCreateObj.gameObject.rigidbody.angularVelocity = PlayerPrefsCustom.GetVector3("SAVE_OBJECT_ANGULARVELOCITY" + 0);
        }

        mCreateObject[0] = mCreateObj;

        mCreateObject[0].SetObjectType(0);

        for (int i = 1; i < mCreateNum; i++)
        {
            mDebug = 20000;
            do
            {
                mEndlessStageCreatePosNo = Random.Range(0, mEndlessStageCreatePos.Length);
                if (!mEndlessStageCreateFlg[mEndlessStageCreatePosNo])
                {
                    break;
                }
                // After 20000 draws without finding a free slot, the method logs and returns,
                // leaving the remaining mCreateObject entries null.
                mDebug--;
                if (mDebug <= 0)
                {
                    Debug.Log("Endless Loop");
                    return;
                }

            } while (mEndlessStageCreateFlg[mEndlessStageCreatePosNo]);

            mEndlessStageCreateFlg[mEndlessStageCreatePosNo] = true;

            CalcManager.mCalcVector3.x = mFieldSizeManager.GetPos(mFieldSizeType, LEFT_ANCHOR) + mFieldWidth * mEndlessStageCreatePos[mEndlessStageCreatePosNo].x;
            CalcManager.mCalcVector3.z = mFieldSizeManager.GetPos(mFieldSizeType, FRONT_ANCHOR) + mFieldLength * mEndlessStageCreatePos[mEndlessStageCreatePosNo].z;
            CalcManager.mCalcVector3.y = transform.position.y + OBJ_CREATE_OFFSET;
            // Adding 1 makes the type limit inclusive. A continue inside the switch jumps to the
            // while check, which is true whenever one of the flags is set, so the roll repeats;
            // reaching the final break accepts the type. As a result, once type 15, 16 or 17 has
            // been placed, later rolls of any of those three are redrawn.
            do
            {
                if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
                {
                    mCreateType = Random.Range(0, mCreateTypeBorder + 1);
                }
                else
                {
                    mCreateType = Random.Range(0, MAX_CREATE_TYPE + 1);
                }

                switch (mCreateType)
                {
                    case 15:
                        if (mCreateNoteFlg || mCreatePenCaseFlg || mCreateDeskPadFlg)
                        {
                            continue;
                        }
                        else
                        {
                            mCreateNoteFlg = true;
                        }
                        break;

                    case 16:
                        if (mCreateNoteFlg || mCreatePenCaseFlg || mCreateDeskPadFlg)
                        {
                            continue;
                        }
                        else
                        {
                            mCreatePenCaseFlg = true;
                        }
                        break;

                    case 17:
                        if (mCreateNoteFlg || mCreatePenCaseFlg || mCreateDeskPadFlg)
                        {
                            continue;
                        }
                        else
                        {
                            mCreateDeskPadFlg = true;
                        }
                        break;
                    default:
                        break;
                }

                break;
            } while (mCreateNoteFlg || mCreatePenCaseFlg || mCreateDeskPadFlg);


            // On continue, the saved type replaces the rolled one only after the roll, so the
            // exclusivity flags follow the roll and not the saved type.
            if (PlayerPrefs.GetInt("CONTINUE_FLG") == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
            {
                mCreateType = PlayerPrefs.GetInt("SAVE_OBJECT_TYPE" + i);
            }

            CalcManager.mCalcQuaternion.eulerAngles = new Vector3(0f, Random.Range(0f, 360f), 0f);

            mCreateObj = CreateObject(mCreateType, CalcManager.mCalcVector3, CalcManager.mCalcQuaternion, _areaNo);

            if (PlayerPrefs.GetInt("CONTINUE_FLG") == 1 && PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 1)
            {
                mCreateObj.gameObject.transform.localPosition = PlayerPrefsCustom.GetVector3("SAVE_OBJECT_POSITION" + i);
                mCreateObj.gameObject.transform.localEulerAngles = PlayerPrefsCustom.GetVector3("SAVE_OBJECT_ROTATION" + i);
                mCreateObj.gameObject.rigidbody.velocity = PlayerPrefsCustom.GetVector3("SAVE_OBJECT_VELOCITY" + i);
                mCreateObj.gameObject.rigidbody.angularVelocity = PlayerPrefsCustom.GetVector3("SAVE_OBJECT_ANGULARVELOCITY" + i);
            }

            mCreateObject[i] = mCreateObj;
            mCreateObject[i].SetObjectType(mCreateType);
        }
    }

    /// <summary>
    /// 全オブジェクト削除
    /// </summary>
    public void AllDeleteObject( bool _includeEraser = true)
    {
        // Unity's object truth test skips entries that are null or already destroyed.
        for ( int i = 0 ; i < mCreateObject.Length ; i ++)
        {
            if (mCreateObject[i])
            {	
                mCreateObject[i].ObjectDestroy();
            }
        }
        
        if (_includeEraser)
        {
            // Expects mEraser to hold mPlayerNum entries from the last CreateEndlessStage call.
            for (int i = 0; i < mPlayerNum; i++)
            {
                DestroyObject(mEraser[i].gameObject);
            }
        }
    }

    /// <summary>
    /// ステージを作成
    /// </summary>
    /// <param name="_stageNo"></param>
    private void SetStage(int _stageNo)
    {
        // The previous stage is destroyed first, so only one stage child exists at a time.
        if (mStageObject != null)
        {
            Destroy(mStageObject.gameObject);
        }

        mStageObject = (Instantiate(Resources.Load("Stage/StageObj/Stage_" + _stageNo), transform.position, Quaternion.identity) as GameObject).GetComponent<Main_Stage>();
        mStageObject.transform.parent = transform;

        // For stage 0 this gives the local position (0, 8.14, -6.26).
        mStageCamera.transform.localPosition = new Vector3( CAMERA_POS[_stageNo].x, CAMERA_POS[_stageNo].y + 6.64f, CAMERA_POS[_stageNo].z - 6.76f);

        // A DEFINE_BATTLE value of 1 picks desk material 1; any other value, including a missing
        // key, which GetInt reads as 0, picks material 0.
        if ( PlayerPrefs.GetInt("DEFINE_BATTLE") != 1)
        {
            mStageObject.ChangeDeskMaterial(mDeskMaterial[0]);
        }
        else
        {
            mStageObject.ChangeDeskMaterial(mDeskMaterial[1]);
        }
    }

    /// <summary>
    /// ステージカメラを返します。
    /// </summary>
    /// <returns></returns>
    public Camera GetStageCamera()
    {
        return mStageCamera;
    }

    public int GetEnemyEraserNo()
    {
        // The enemy number is mCreateTargetBorder, which only the single-mode branch of
        // CreateEndlessStage sets.
        return mCreateTargetBorder;
    }

    public Transform GetEraserCreateAnchor( int _no )
    {
        // Passes false where CreateEndlessStage passes true for the same player count and index.
        return mStageObject.GetCreateEraserTransform(mPlayerNum, _no, false);
    }
    
    public void SaveGameObject()
    {
        for (int i = 0; i < mPlayerNum; i++)
        {
            // The keys carry the player index as a suffix, and the eraser's state is stored as the
            // name of its current state method.
            PlayerPrefsCustom.SetVector3("SAVE_ERASER_POSITION" + i, mEraser[i].transform.localPosition);
            PlayerPrefsCustom.SetVector3("SAVE_ERASER_ROTATION" + i, mEraser[i].transform.localEulerAngles );
            PlayerPrefsCustom.SetVector3("SAVE_ERASER_VELOCITY" + i, mEraser[i].rigidbody.velocity);
            PlayerPrefsCustom.SetVector3("SAVE_ERASER_ANGULARVELOCITY" + i, mEraser[i].rigidbody.angularVelocity);
            PlayerPrefs.SetString("SAVE_ERASER_STATE" + i, mEraser[i].GetStateMethod().Method.Name );
        }

        for (int i = 0; i < mCreateObject.Length; i++)
        {
            // Uses the same indices that CreateEndlessStage reads in continue mode, so saved
            // object i is restored into slot i with its saved type.
            PlayerPrefsCustom.SetVector3("SAVE_OBJECT_POSITION" + i, mCreateObject[i].transform.localPosition);
            PlayerPrefsCustom.SetVector3("SAVE_OBJECT_ROTATION" + i, mCreateObject[i].transform.localEulerAngles);
            PlayerPrefsCustom.SetVector3("SAVE_OBJECT_VELOCITY" + i, mCreateObject[i].rigidbody.velocity);
            PlayerPrefsCustom.SetVector3("SAVE_OBJECT_ANGULARVELOCITY" + i, mCreateObject[i].rigidbody.angularVelocity);
            PlayerPrefs.SetInt("SAVE_OBJECT_TYPE" + i, mCreateObject[i].GetObjectType());
        }

        // The eraser type and color saved here are read back by CreateEndlessStage on continue;
        // PlayerPrefs.Save writes everything to storage.
        PlayerPrefs.SetInt("SAVE_ERASER_TYPE", PuckStatusManager.GetUsePuckNo() );
        PlayerPrefs.SetInt("SAVE_OBJECT_NUM", mCreateObject.Length );
        PlayerPrefs.SetInt("SAVE_ERASER_COLOR_TYPE", PuckStatusManager.GetUseEraserColor());

        PlayerPrefs.Save();
    }

    private void OnDrawGizmos()
    {
        if ( mFieldWidth != 0 )
        {
            for (int i = 0; i < mEndlessStageCreatePos.Length; i++)
            {
                // Draws all five slots, reserved ones included, with the same slot-to-world
                // formula as CreateEndlessStage.
                CalcManager.mCalcVector3.x = mFieldSizeManager.GetPos(mFieldSizeType, LEFT_ANCHOR) + mFieldWidth * mEndlessStageCreatePos[i].x;
                CalcManager.mCalcVector3.z = mFieldSizeManager.GetPos(mFieldSizeType, FRONT_ANCHOR) + mFieldLength * mEndlessStageCreatePos[i].z;
                CalcManager.mCalcVector3.y = transform.position.y + OBJ_CREATE_OFFSET;

                Gizmos.color = Color.blue;
                Gizmos.DrawWireSphere(CalcManager.mCalcVector3, 0.2f);
            }
        }
    }

    /// <summary>
    /// 追加機能　
    /// どのステージで負けたかわかるようにする。
    /// ステージによって背景色が異なるので、負けたステージを把握するのは面倒でなく
    /// 分かりやすくする。
    /// </summary>
    /// <returns></returns>
    public int GetCreateStageNo()
    {
        // Returns the stage SetStage last loaded, including a debug override.
        return mCreateStageBorder;
    }

    /// <summary>
    /// Onlineで、出てこないステージかどうか判定する
    /// </summary>
    /// <param name="_no"></param>
    /// <returns></returns>
    private bool CheckExclusionStageNo(int _no)
    {
        // Checks the fixed exclusion list first, then the stages recorded in mOnlineCreateStageNo.
        for (int i = 0; i < ONLINE_EXCLUSION_STAGE_NO.Length; ++i)
        {
            if (_no == ONLINE_EXCLUSION_STAGE_NO[i] )
            {
                return true;
            }
        }

        for (int i = 0; i < mOnlineCreateStageNo.Count; ++i)
        {
            if (_no == mOnlineCreateStageNo[i])
            {
                return true;
            }
        }
        return false;
    }

}
