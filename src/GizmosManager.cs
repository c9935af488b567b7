/*
 * Draws editor-only wire boxes so objects with no visible geometry show in the Scene view. When
 * isDrawCollider is set, a green box follows the attached BoxCollider, with its size scaled by the
 * object's world scale. Otherwise a box of the serialized size is drawn in gizmosColor at the
 * object's position.
 */
using UnityEngine;
 
/// <summary>
/// 画面上では見えないGizmosを表示するクラス
/// </summary>
public class GizmosManager : MonoBehaviour
{
	//----------------------
	// 内部クラス
	//----------------------
	//判定の種類
	public enum ColliderType
	{
		NONE = 0,			//表示しない
		BOX,				//四角
	};
	
	//----------------------
	// コライダー関連
	//----------------------
	[Header("コライダータイプ")]
	[SerializeField]
	private ColliderType			drawColliderType;	//判定の形状
	[Header("コライダー表示")]
	[SerializeField]
	private bool					isDrawCollider				= false;	//判定の描画
	private BoxCollider				boxCollider;
	private SphereCollider			sphereCollider;
	
	//----------------------
	// 基本情報
	//----------------------
	// 表示色
	[Header("色")]
	[SerializeField]
	private Color gizmosColor = Color.white;
	// サイズ
	[Header("サイズ")]
	[SerializeField]
	private Vector3 size = new Vector3(10,10,10);
	
	//-----------------------------
	// 画面上では見えないGizmosを表示
	//-----------------------------
	public void OnDrawGizmos()
	{
		switch ( drawColliderType )
		{
		case ColliderType.BOX:
			// The collider is looked up on the first draw and cached for later draws. With NONE
			// selected, no lookup happens.
			if ( boxCollider == null ) boxCollider = GetComponent<BoxCollider>();
			break;
		}
		
		if ( isDrawCollider )
		{
			Gizmos.color = Color.green;
			// If NONE is selected while isDrawCollider is set, only the colour changes and nothing
			// is drawn. A collider of size 2 on an object scaled by 3 draws 6 units wide.
			switch ( drawColliderType )
			{
			case ColliderType.BOX:
				//四角い判定
				Gizmos.DrawWireCube(
					transform.position + boxCollider.center,
					new Vector3(
						boxCollider.size.x * transform.lossyScale.x,
						boxCollider.size.y * transform.lossyScale.y,
						boxCollider.size.z * transform.lossyScale.z
					)
				);
				break;
			}
		}
		else
		{
			//その他
			Gizmos.color = gizmosColor;
			// This box ignores scale, so the default 10×10×10 stays that size on a scaled object.
			Gizmos.DrawWireCube(transform.position , size );
		}
	}
}
