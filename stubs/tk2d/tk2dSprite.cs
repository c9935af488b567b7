// Stand-in of 2D Toolkit's tk2dSprite: a sprite of a sprite collection, switched by name, with colour and scale.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	// 今表示しているスプライト名
	public string CurrentSpriteName { get; private set; } = "";

	public void SetSprite(string _name)
	{
		CurrentSpriteName = _name;
	}

	// dump（画面の代わり）にはスプライト名を出す
	protected override string DumpText()
	{
		return CurrentSpriteName;
	}

	// 今のスプライトの大きさ（コレクションの大きさ × scale）
	public Vector2 GetSize()
	{
		Vector2 size = Collection.GetSpriteSize(CurrentSpriteName);
		return new Vector2(size.x * scale.x, size.y * scale.y);
	}
}
