// NCMB(データストアSDK)の NCMBQuery の代役: ローカルのデータストアを条件・並び順・件数で検索する
using System;
using System.Collections.Generic;
using System.Linq;

namespace NCMB
{
	public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);

	public class NCMBQuery<T> where T : NCMBObject
	{
		private string mClassName;
		private List<Predicate<NCMBObject>> mWhere = new List<Predicate<NCMBObject>>();
		private List<string> mOrder = new List<string>();

		//取得件数(既定100件)
		public int Limit { get; set; } = 100;

		public NCMBQuery(string className)
		{
			mClassName = className;
		}

		public NCMBQuery<T> WhereEqualTo(string key, object value)
		{
			mWhere.Add(obj => Compare(obj.Get(key), value) == 0);
			return this;
		}

		//フィールドが無いデータも一致しない扱い
		public NCMBQuery<T> WhereNotEqualTo(string key, object value)
		{
			mWhere.Add(obj => Compare(obj.Get(key), value) != 0);
			return this;
		}

		public NCMBQuery<T> WhereGreaterThanOrEqualTo(string key, object value)
		{
			mWhere.Add(obj => Compare(obj.Get(key), value) >= 0);
			return this;
		}

		public NCMBQuery<T> OrderByAscending(string key)
		{
			mOrder.Clear();
			mOrder.Add(key);
			return this;
		}

		public NCMBQuery<T> AddAscendingOrder(string key)
		{
			mOrder.Add(key);
			return this;
		}

		/// <summary>
		/// Runs and calls back before returning; the SDK's FindAsync answers later, after the
		/// server replies.
		/// </summary>
		public void FindAsync(NCMBQueryCallback<T> callback)
		{
			List<T> list;
			try
			{
				IEnumerable<NCMBObject> rows = NCMBDataStore.Find(mClassName).Select(data => new NCMBObject(mClassName, data)).Where(obj => mWhere.TrueForAll(w => w(obj)));
				Comparer<object> comparer = Comparer<object>.Create(Compare);
				if (mOrder.Count > 0)
				{
					IOrderedEnumerable<NCMBObject> sorted = rows.OrderBy(obj => obj.Get(mOrder[0]), comparer);
					foreach (string key in mOrder.Skip(1))
					{
						sorted = sorted.ThenBy(obj => obj.Get(key), comparer);
					}
					rows = sorted;
				}
				list = rows.Take(Limit).Select(obj => (T)obj).ToList();
			}
			catch (Exception e)
			{
				callback(null, new NCMBException(e));
				return;
			}
			callback(list, null);
		}

		//値の比較(無しが最小、数値は数値同士、文字列は文字コード順、型違いは型名順)
		private static int Compare(object a, object b)
		{
			if (a == null || b == null)
			{
				return (a == null ? 0 : 1) - (b == null ? 0 : 1);
			}
			if (IsNumber(a) && IsNumber(b))
			{
				return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
			}
			if (a.GetType() != b.GetType())
			{
				return string.CompareOrdinal(a.GetType().Name, b.GetType().Name);
			}
			return a is string ? string.CompareOrdinal((string)a, (string)b) : ((IComparable)a).CompareTo(b);
		}

		private static bool IsNumber(object value)
		{
			return value is int || value is long || value is double || value is float;
		}
	}
}
