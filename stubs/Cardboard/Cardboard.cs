// Cardboard VR SDK の Cardboard コンポーネントの代役: 二眼表示(VRModeEnabled)の切り替えを保持する。端末は無い
using UnityEngine;

public class Cardboard : MonoBehaviour
{
	public bool VRModeEnabled { get; set; } = true;
}
