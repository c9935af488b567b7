using UnityEngine;
/// <summary>
/// 重力変更
/// </summary>
public class Gravity_Change : MonoBehaviour {
	/// <summary>
	/// この世界の重力
	/// </summary>
    [SerializeField]
	private Vector3 GRAVITY;

	/// <summary>
	/// 引き継ぎよう重力変数
	/// </summary>
    private Vector3 mDefGravity;
	private void Awake () {
        // The current gravity is saved so that OnDestroy can put it back, because Physics.gravity
        // is global and lasts across scenes.
        mDefGravity = Physics.gravity;
        UnityEngine.Physics.gravity = GRAVITY;
    }
	
    /// <summary>
    /// 重力戻し
    /// </summary>
	void OnDestroy()
	{
		Physics.gravity = mDefGravity;
	}
}
