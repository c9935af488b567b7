/*
 * Supplies spawn transforms for erasers by player count and index, and swaps the material on every
 * desk object.
 */
using UnityEngine;

public class Main_Stage : MonoBehaviour
{
	public Transform[]	createAnchorSingleMode;
	public Transform[]	createAnchor2Player = new Transform[2];
	public Transform[]	createAnchor3Player = new Transform[3];
	public Transform[]	createAnchor4Player = new Transform[4];
	[SerializeField]
	private GameObject[]	deskObject;


	public Transform GetCreateEraserTransform(int _PlayerNum, int _PlayerNo, bool _singleMode)
		{
			switch( _PlayerNum )
				{
					case 2:
							{
								// In single mode with two players, the single-mode anchor is used
								// when one exists for this index, otherwise the two-player anchor.
								if( _singleMode )	{
									//NPCの時
									if( ThereIsCreateAnchorSingleMode(_PlayerNo) )	{
										return createAnchorSingleMode[_PlayerNo];
									}
								}

								return createAnchor2Player[_PlayerNo];
							}
					case 3:
							// Three players reuse four-player corners 0 and 3 plus single-mode
							// anchor 1; any other index gets corner 0.
							switch( _PlayerNo )
								{
									// get 4 size create points for 3players
									// nothing to use a player-position 1
									case 0:	return createAnchor4Player[0];
									case 1:	return createAnchorSingleMode[1];
									case 2:	return createAnchor4Player[3];
								}
							return createAnchor4Player[0];

					case 4:	return createAnchor4Player[_PlayerNo];
				}

			// Player counts other than 2, 3 or 4 log a message and return null.
			Debug.Log("プレイヤーの人数が正しくありません");
				return null;
		}

	public bool ThereIsCreateAnchorSingleMode(int _PlayerNo)
		{
			return	createAnchorSingleMode != null && createAnchorSingleMode.Length > _PlayerNo;
		}

	public void ChangeDeskMaterial(Material _mat)
		{
			for( int i=0; i<deskObject.Length; i++ )	{
				deskObject[i].renderer.material = _mat;
			}
		}

}
