// NCMB(データストアSDK)の NCMBObject の代役: 1件のデータ。保存先はローカルのデータストア(NCMBDataStore)
using System;
using System.Collections.Generic;

namespace NCMB
{
	public delegate void NCMBCallback(NCMBException error);

	public class NCMBObject
	{
		private string mClassName;
		//フィールド(objectId, createDate, updateDate を含む)
		private Dictionary<string, object> mData;

		public NCMBObject(string className) : this(className, new Dictionary<string, object>())
		{
		}

		internal NCMBObject(string className, Dictionary<string, object> data)
		{
			mClassName = className;
			mData = data;
		}

		public object this[string key]
		{
			get { return mData[key]; }
			set { mData[key] = value; }
		}

		//最終更新日時(UTC)
		public DateTime? UpdateDate
		{
			get { return Get("updateDate") as DateTime?; }
		}

		public bool ContainsKey(string key)
		{
			return mData.ContainsKey(key);
		}

		internal object Get(string key)
		{
			object value;
			return mData.TryGetValue(key, out value) ? value : null;
		}

		//保存して、保存された形(数値配列はdouble)で読み直す
		public void SaveAsync(NCMBCallback callback)
		{
			// The callback runs before SaveAsync returns; the SDK calls it later, after the server
			// replies.
			try
			{
				mData = NCMBDataStore.Save(mClassName, mData);
			}
			catch (Exception e)
			{
				callback(new NCMBException(e));
				return;
			}
			callback(null);
		}
	}
}
