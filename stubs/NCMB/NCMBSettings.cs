// NCMB(データストアSDK)の NCMBSettings コンポーネントの代役(NiftyNetwork が enabled を切り替える)
using UnityEngine;

namespace NCMB
{
	public class NCMBSettings : MonoBehaviour
	{
	}
}
