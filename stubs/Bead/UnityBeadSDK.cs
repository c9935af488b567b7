// Bead(ビードマージン)バナー広告SDK(UnityBeadSDK)の代役: 広告は表示しない
public class UnityBeadSDK
{
	public void initializeBead480AD(string key)
	{
	}

	public void show480AD()
	{
	}
}
