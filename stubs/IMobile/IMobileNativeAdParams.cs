// i-mobile 広告SDKのネイティブ広告リクエストパラメータ(IMobileNativeAdParams)の代役
public class IMobileNativeAdParams
{
	public int requestAdCount;
	public bool nativeImageGetFlag;
}
