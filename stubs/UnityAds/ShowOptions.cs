// Unity Ads(UnityEngine.Advertisements.ShowOptions)の代役
using System;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}
}
