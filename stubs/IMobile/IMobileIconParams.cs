// i-mobile 広告SDKのアイコン広告パラメータ(IMobileIconParams)の代役
public class IMobileIconParams
{
	public int iconNumber;
	public int iconSize;
	public bool iconTitleEnable;
	public bool iconTitleShadowEnable;
}
