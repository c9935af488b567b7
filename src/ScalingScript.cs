/*
 * Makes its object pulse in size forever. Two tweens call each other on completion: one scales x
 * and y to scaleUpValue, the other to scaleDownValue, each over time seconds with linear easing.
 * OnEnable picks which runs first, and OnDisable stops the tweens, which breaks the chain until
 * the next enable.
 */
using UnityEngine;

// クラス基本情報
// クラス名     : ScalingScript
// 概要         : ランキング内のスプライトを拡縮させる
// 注意         : 

/// <summary>
/// ScalingScriptクラスの定義
/// </summary>
public class ScalingScript : MonoBehaviour {

	#region public 変数
	
	#endregion

	#region プライベート 変数
	
	[SerializeField]
	private float scaleUpValue = 1.0f;			// 拡大する値

	[SerializeField]
	private float scaleDownValue = 1.0f;		// 縮小する値

	[SerializeField]
    private float time = 1.0f;					// 拡縮にかける時間

	[SerializeField]
	private bool isStartScaleUp = true;         // 最初に拡大させるか
	#endregion

	#region プロパティ

	#endregion

	#region パブリック 定数

	#endregion

	#region プライベート 定数

	#endregion

	#region  パブリック メソッド
	
	/// <summary>
	/// 画面がアクティブされたときに呼び出されます
	/// </summary>
	/// <remarks></remarks>
	void OnEnable()
	{
		if(isStartScaleUp == true)
		{
			OnCompleteCheckScaleUp();
		}
		// 拡大してから始める指示がされていない場合は縮小から始める
		else
		{
			OnCompleteCheckScaleDown();
		}
	}
	
	// 画面の非アクティブ時に呼ばれます
	void OnDisable()
	{
		iTween.Stop(this.gameObject);
	}
	
	/// <summary>
	/// 拡大の演算
	/// </summary>
	void OnCompleteCheckScaleUp()
	{
		// The oncomplete callback is found by method name on this object, so renaming either
		// method breaks the loop. The z scale is left unchanged.
		iTween.ScaleTo(this.gameObject ,
						iTween.Hash("x" , scaleUpValue , 
									"y" , scaleUpValue , 
									"time" , time ,
									"easetype" , iTween.EaseType.linear ,
									"oncomplete" , "OnCompleteCheckScaleDown" ,
									"oncompletetarget" , this.gameObject));
	}

	/// <summary>
	/// 縮小の演算
	/// </summary>
	void OnCompleteCheckScaleDown()
	{
        iTween.ScaleTo(this.gameObject ,
						iTween.Hash("x" , scaleDownValue , 
									"y" , scaleDownValue , 
									"time" , time ,
									"easetype" , iTween.EaseType.linear ,
									"oncomplete" , "OnCompleteCheckScaleUp" ,
									"oncompletetarget" , this.gameObject));
	}
	
	#endregion
	
}
