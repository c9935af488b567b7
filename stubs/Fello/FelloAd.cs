// Fello 広告SDKのコンポーネント(FelloAd)の代役: 広告も通知も出さない
using UnityEngine;

public class FelloAd : MonoBehaviour
{
	public void SetAdEnabled(bool enabled)
	{
	}

	public void SetNotificationsEnabled(bool enabled)
	{
	}
}
