// Stand-in of iTween's iTweenPath: a named list of path nodes that registers itself while enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	static Dictionary<string, iTweenPath> sPaths = new Dictionary<string, iTweenPath>();

	void OnEnable()
	{
		sPaths[pathName.ToLower()] = this;
	}

	void OnDisable()
	{
		sPaths.Remove(pathName.ToLower());
	}

	// 名前のパスのノードを _offset だけずらして返す（ないときは null）
	public static Vector3[] GetPath(string _name, Vector3 _offset)
	{
		if (!sPaths.TryGetValue(_name.ToLower(), out iTweenPath path)) return null;
		return path.nodes.ConvertAll(node => node + _offset).ToArray();
	}
}
