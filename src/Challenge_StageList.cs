/*
 * Maps a mode, area and stage index to a stage prefab under Resources, using stage names entered
 * per area in the inspector. Each prefab's component is loaded on first request and cached in a
 * per-mode array sized [area count, CHALLENGE_ONESET_NUM], so later requests reuse the same
 * reference. Awake must run before any lookup because it creates these caches from the list
 * counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>チャレンジステージを管理する</summary>
public class Challenge_StageList : SingletonCustom<Challenge_StageList> {

	/// <summary>
	/// Overwritten by every Get call, so it holds only the path of the most recent request.
	/// </summary>
	private string						assetPath;
	private GameObject					stagePref;
	private Challenge_Stage[,]			singleStagePrefList;
	private PartyMode_Stage[,]			multiBattleStagePrefList;
	private PartyMode_Stage[,]			multiCoopStagePrefList;
	[SerializeField]
	public List<AreaStageList>			singleStageList;
	[SerializeField]
	public List<AreaStageList>			partyModeBattleStageList;
	[SerializeField]
	public List<AreaStageList>			partyModeCoopStageList;

	//****************************************
	/// <summary>チャレンジステージのリスト</summary>
	[Serializable]
	public struct AreaStageList {
		
		/// <summary>ステージ名</summary>
		public string[]	stageNameList;
		
		public AreaStageList (int _stageNum) {
			stageNameList = new string[_stageNum];
		}
	}

	//****************************************
	private void Awake () {
		// The second dimension is fixed at CHALLENGE_ONESET_NUM (6), so stage indices of 6 or more
		// cannot be cached even if an area lists more names.
		singleStagePrefList = new Challenge_Stage[singleStageList.Count, Challenge_Data.CHALLENGE_ONESET_NUM];
		multiBattleStagePrefList = new PartyMode_Stage[partyModeBattleStageList.Count, Challenge_Data.CHALLENGE_ONESET_NUM];
		multiCoopStagePrefList = new PartyMode_Stage[partyModeCoopStageList.Count, Challenge_Data.CHALLENGE_ONESET_NUM];
	}

	/// <summary>プレハブの取得</summary>
	public GameObject GetStagePref(Challenge_Data.ChallengeType _type, int _areaNo, int _stageNo) {
		GameObject pref = null;

		switch (_type) {
		case Challenge_Data.ChallengeType.SINGLE:
			pref = GetSingleStagePref(_areaNo, _stageNo).gameObject;
			break;
		case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE:
		case Challenge_Data.ChallengeType.PARTY_MODE_COOP:
		// Every mode other than SINGLE, including PARTY, goes to GetMultiStagePref, which returns
		// null for any mode except battle and coop.
		default:
			pref = GetMultiStagePref(_type, _areaNo, _stageNo).gameObject;
			break;
		}
		return pref;
	}

	/// <summary>プレハブの取得</summary>
	public Challenge_Stage GetSingleStagePref(int _areaNo, int _stageNo) {
		// The path is built even when the prefab is already cached; the null check below only
		// skips the Resources.Load.
		assetPath = GetAssetPath(Challenge_Data.ChallengeType.SINGLE, _areaNo, _stageNo);
		if (singleStagePrefList[_areaNo, _stageNo] == null) {
			singleStagePrefList[_areaNo, _stageNo] = ((GameObject)Resources.Load(assetPath)).GetComponent<Challenge_Stage>();
		}
		return singleStagePrefList[_areaNo, _stageNo];
	}

	/// <summary>プレハブの取得</summary>
	public PartyMode_Stage GetMultiStagePref(Challenge_Data.ChallengeType _type, int _areaNo, int _stageNo) {
		assetPath = GetAssetPath(_type, _areaNo, _stageNo);
		

		switch (_type) {
		case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE:
			if (multiBattleStagePrefList[_areaNo, _stageNo] == null) {
				multiBattleStagePrefList[_areaNo, _stageNo] = ((GameObject)Resources.Load(assetPath)).GetComponent<PartyMode_Stage>();
			}
			return multiBattleStagePrefList[_areaNo, _stageNo];
		case Challenge_Data.ChallengeType.PARTY_MODE_COOP:
			if (multiCoopStagePrefList[_areaNo, _stageNo] == null) {
				multiCoopStagePrefList[_areaNo, _stageNo] = ((GameObject)Resources.Load(assetPath)).GetComponent<PartyMode_Stage>();
			}
			return multiCoopStagePrefList[_areaNo, _stageNo];
		default:
			return null;
		}
	}

	/// <summary>リストの数を取得</summary>
	public int AreaNum(Challenge_Data.ChallengeType _type) {
		switch (_type) {
		case Challenge_Data.ChallengeType.SINGLE:
			return singleStageList.Count;
		case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE:
			return partyModeBattleStageList.Count;
		case Challenge_Data.ChallengeType.PARTY_MODE_COOP:
			return partyModeCoopStageList.Count;
		default:
			break;
		}
		// Modes without a list, such as PARTY, report zero areas.
		return 0;
	}

	/// <summary>アセットパスの取得</summary>
	private string GetAssetPath (Challenge_Data.ChallengeType _type, int _areaNo, int _stageNo) {
		switch (_type) {
		case Challenge_Data.ChallengeType.SINGLE:
			// D2 pads the area to two digits: area 3 with the stage name "Stage01" gives
			// "ChallengeStage/Area03/Stage01", and area 12 gives "Area12". Both indices must be
			// valid for the list and for that area's stageNameList.
			return "ChallengeStage/Area" + _areaNo.ToString("D2") + "/" + singleStageList[_areaNo].stageNameList[_stageNo];
		case Challenge_Data.ChallengeType.PARTY_MODE_BATTLE:
			return "PartyModeStage/Battle/Area" + _areaNo.ToString("D2") + "/" + partyModeBattleStageList[_areaNo].stageNameList[_stageNo];
		case Challenge_Data.ChallengeType.PARTY_MODE_COOP:
			return "PartyModeStage/Coop/Area" + _areaNo.ToString("D2") + "/" + partyModeCoopStageList[_areaNo].stageNameList[_stageNo];
		default:
			break;
		}
		return string.Empty;
	}
}
