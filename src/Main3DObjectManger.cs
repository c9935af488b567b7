
/// <summary>背景関連(机とステージ)のオブジェクト生成。生成と削除はMainStageManagerで行い、
/// エンドレスの現在のエリア・ステージ番号をセーブデータから渡す</summary>
public class Main3DObjectManger : MainStageManager {

	/// <summary>エンドレスの現在のステージを生成する(_playerNumは弾く消しゴムの数。シングルは味方2つの間に敵1つが入る)</summary>
	public void CreateObjectEndlessStage(bool _singleModeFlg, int _objNum, int _playerNum) {
		// Area and stage numbers come from Scene_Main. In single mode, one is added to _playerNum
		// before it is passed on, so 2 becomes 3.
		CreateEndlessStage(Scene_Main.GetEndlessAreaNum(), Scene_Main.GetEndlessStageNum(), _singleModeFlg, _objNum, _singleModeFlg ? _playerNum + 1 : _playerNum);
	}

	/// <summary>選択したエリア番号</summary>
	public static int GetSelectAreaNo() {
		return Scene_SingleAreaSelect.GetSelectAreaNo();
	}

	/// <summary>選択したマップ番号(遊んでいるステージ番号)</summary>
	public static int GetSelectMapNo() {
		// The map number is read from the endless stage number, not from the area select scene.
		return Scene_Main.GetEndlessStageNum();
	}
}
