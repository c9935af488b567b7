// i-mobile 広告SDKのネイティブ広告データ(IMobileNativeAdObject)の代役(代役SDKからは届かない)
using UnityEngine;

public class IMobileNativeAdObject
{
	public string AdTitle;
	public string AdDescription;
	public string AdSponserd;
	public Texture2D AdImage;

	public void setClickListener(GameObject target)
	{
	}
}
