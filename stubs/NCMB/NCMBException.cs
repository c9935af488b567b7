// NCMB(データストアSDK)の NCMBException の代役: 通信・保存の失敗
using System;

namespace NCMB
{
	public class NCMBException : Exception
	{
		public NCMBException(Exception inner) : base(inner.Message, inner)
		{
		}
	}
}
