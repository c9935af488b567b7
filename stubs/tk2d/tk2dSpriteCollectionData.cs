// Stand-in of 2D Toolkit's tk2dSpriteCollectionData: the sprites of a collection, by name with their sizes.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string[] spriteNames = new string[0];
	public Vector2[] spriteSizes = new Vector2[0];

	// 名前のスプライトの大きさ（ないときは 0）
	public Vector2 GetSpriteSize(string _name)
	{
		int index = System.Array.IndexOf(spriteNames, _name);
		return index < 0 ? Vector2.zero : spriteSizes[index];
	}
}
