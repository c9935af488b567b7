using UnityEngine;

/// <summary>
/// 2D Toolkit の tk2dButton とそのスプライトを扱うラッパー
/// </summary>
[RequireComponent(typeof(tk2dButton))]
public class tk2dButtonController : tk2dSpriteController {

	// ボタン本体
	public tk2dButton Button {
		get { return GetComponent<tk2dButton>(); }
	}
}
