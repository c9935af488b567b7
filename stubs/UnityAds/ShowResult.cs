// Unity Ads(UnityEngine.Advertisements.ShowResult)の代役
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}
}
