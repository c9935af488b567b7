/*
 * Gives other code access to the tk2dSprite on the same GameObject: its color and single channels,
 * sprite name, scale, scaled size and sprite collection. Every member reaches the sprite through
 * the Sprite getter, which calls GetComponent on each access. The channel and axis setters copy
 * the current value, change one part and assign it back.
 */
using UnityEngine;

/// <summary>
/// 2D Toolkit の tk2dSprite を扱うラッパー(色、大きさ、スプライト名、コレクション)
/// </summary>
[RequireComponent(typeof(tk2dSprite))]
public class tk2dSpriteController : MonoBehaviour {

	// 同じオブジェクトのスプライト(プレファブのままでも使われるので都度取る)
	private tk2dSprite Sprite {
		get { return GetComponent<tk2dSprite>(); }
	}

	public Color SpriteColor {
		get { return Sprite.color; }
		set { Sprite.color = value; }
	}

	public float ColorR {
		get { return SpriteColor.r; }
		// Color is a struct, so the channel is changed on a copy and the whole color is assigned
		// back through SpriteColor.
		set { Color color = SpriteColor; color.r = value; SpriteColor = color; }
	}

	public float ColorG {
		get { return SpriteColor.g; }
		set { Color color = SpriteColor; color.g = value; SpriteColor = color; }
	}

	public float ColorB {
		get { return SpriteColor.b; }
		set { Color color = SpriteColor; color.b = value; SpriteColor = color; }
	}

	public float ColorA {
		get { return SpriteColor.a; }
		set { Color color = SpriteColor; color.a = value; SpriteColor = color; }
	}

	// 表示するスプライト名(読むと今のスプライト名)
	public string TextureName {
		get { return Sprite.CurrentSpriteName; }
		set { Sprite.SetSprite(value); }
	}

	public Vector3 Scale {
		get { return Sprite.scale; }
		set { Sprite.scale = value; }
	}

	public float ScaleX {
		get { return Sprite.scale.x; }
		// ScaleY is read before the call, so setting ScaleX to 2 on a scale of (1, 3, 1) gives (2,
		// 3, 1); SetScale keeps z.
		set { SetScale(value, ScaleY); }
	}

	public float ScaleY {
		get { return Sprite.scale.y; }
		set { SetScale(ScaleX, value); }
	}

	public void SetScale(float _x, float _y) {
		Sprite.scale = new Vector3(_x, _y, Sprite.scale.z);
	}

	// スケール込みのスプライトの大きさ
	public Vector2 Size {
		get { return Sprite.GetSize(); }
	}

	public Vector2 GetSize() {
		return Size;
	}

	/// <summary>
	/// スプライトコレクションを差し替える(スプライト名はそのまま)
	/// </summary>
	public void SetCollectionData(tk2dSpriteCollectionData _data) {
		Sprite.Collection = _data;
	}
}
