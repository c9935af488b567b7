// NCMB(ニフクラ mobile backend)のデータストアの代役: クラスごとのデータを作業フォルダのJSONファイルに保存する。
// ファイルがまだ無いときは Plugins に同梱の初期データ(NCMBInitialData.json)から作る。
// 読み出し時、数値は整数ならint(long)、配列内の数値はdouble、日付({"__type":"Date"})はDateTime(UTC)になる。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace NCMB
{
	/// <summary>
	/// Keeps every class in one local JSON file in the working folder, where NCMB stores data on
	/// its cloud server.
	/// </summary>
	internal static class NCMBDataStore
	{
		private const string FILE_NAME = "NCMBDataStore.json";
		private const string INITIAL_FILE_NAME = "NCMBInitialData.json";

		public static List<Dictionary<string, object>> Find(string className)
		{
			List<Dictionary<string, object>> rows;
			return Load().TryGetValue(className, out rows) ? rows : new List<Dictionary<string, object>>();
		}

		//新規ならobjectIdとcreateDateを付けて追加、既存ならフィールドを上書き。保存後の形を返す
		public static Dictionary<string, object> Save(string className, Dictionary<string, object> data)
		{
			Dictionary<string, List<Dictionary<string, object>>> store = Load();
			if (!store.ContainsKey(className))
			{
				store[className] = new List<Dictionary<string, object>>();
			}
			DateTime now = DateTime.UtcNow;
			object id;
			Dictionary<string, object> row;
			if (data.TryGetValue("objectId", out id))
			{
				row = store[className].Find(r => id.Equals(r["objectId"]));
			}
			else
			{
				// objectId and createDate are set here; on NCMB the server assigns both.
				id = NewId();
				row = new Dictionary<string, object> { { "objectId", id }, { "createDate", now } };
				store[className].Add(row);
			}
			foreach (KeyValuePair<string, object> pair in data)
			{
				row[pair.Key] = pair.Value;
			}
			row["updateDate"] = now;
			Write(store);
			return Load()[className].Find(r => id.Equals(r["objectId"]));
		}

		private static Dictionary<string, List<Dictionary<string, object>>> Load()
		{
			if (!File.Exists(FILE_NAME))
			{
				Dictionary<string, List<Dictionary<string, object>>> initial = Read(Path.Combine(AppContext.BaseDirectory, INITIAL_FILE_NAME));
				foreach (List<Dictionary<string, object>> rows in initial.Values)
				{
					foreach (Dictionary<string, object> row in rows)
					{
						row.TryAdd("objectId", NewId());
						row.TryAdd("createDate", DateTime.UtcNow);
						row.TryAdd("updateDate", DateTime.UtcNow);
					}
				}
				Write(initial);
			}
			return Read(FILE_NAME);
		}

		private static string NewId()
		{
			return Guid.NewGuid().ToString("N").Substring(0, 16);
		}

		private static Dictionary<string, List<Dictionary<string, object>>> Read(string path)
		{
			Dictionary<string, List<Dictionary<string, object>>> store = new Dictionary<string, List<Dictionary<string, object>>>();
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				foreach (JsonProperty cls in doc.RootElement.EnumerateObject())
				{
					List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
					foreach (JsonElement element in cls.Value.EnumerateArray())
					{
						Dictionary<string, object> row = new Dictionary<string, object>();
						foreach (JsonProperty field in element.EnumerateObject())
						{
							row[field.Name] = ReadValue(field.Value, false);
						}
						rows.Add(row);
					}
					store[cls.Name] = rows;
				}
			}
			return store;
		}

		private static object ReadValue(JsonElement element, bool inArray)
		{
			int i;
			long l;
			switch (element.ValueKind)
			{
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					if (!inArray && element.TryGetInt32(out i)) return i;
					if (!inArray && element.TryGetInt64(out l)) return l;
					return element.GetDouble();
				case JsonValueKind.True:
				case JsonValueKind.False:
					return element.GetBoolean();
				case JsonValueKind.Array:
					ArrayList list = new ArrayList();
					foreach (JsonElement item in element.EnumerateArray())
					{
						list.Add(ReadValue(item, true));
					}
					return list;
				case JsonValueKind.Object:
					// Every JSON object is read as a Date; in NCMB's data, objects also stand for
					// pointers, GeoPoints and nested data.
					return DateTime.Parse(element.GetProperty("iso").GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				default:
					return null;
			}
		}

		private static void Write(Dictionary<string, List<Dictionary<string, object>>> store)
		{
			using (FileStream stream = File.Create(FILE_NAME))
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				writer.WriteStartObject();
				foreach (KeyValuePair<string, List<Dictionary<string, object>>> cls in store)
				{
					writer.WriteStartArray(cls.Key);
					foreach (Dictionary<string, object> row in cls.Value)
					{
						writer.WriteStartObject();
						foreach (KeyValuePair<string, object> field in row)
						{
							writer.WritePropertyName(field.Key);
							WriteValue(writer, field.Value);
						}
						writer.WriteEndObject();
					}
					writer.WriteEndArray();
				}
				writer.WriteEndObject();
			}
		}

		private static void WriteValue(Utf8JsonWriter writer, object value)
		{
			switch (value)
			{
				case null:
					writer.WriteNullValue();
					break;
				case string s:
					writer.WriteStringValue(s);
					break;
				case bool b:
					writer.WriteBooleanValue(b);
					break;
				case DateTime d:
					writer.WriteStartObject();
					writer.WriteString("__type", "Date");
					writer.WriteString("iso", d.ToString("o", CultureInfo.InvariantCulture));
					writer.WriteEndObject();
					break;
				case IEnumerable list:
					writer.WriteStartArray();
					foreach (object item in list)
					{
						WriteValue(writer, item);
					}
					writer.WriteEndArray();
					break;
				case int _:
				case long _:
					writer.WriteNumberValue(Convert.ToInt64(value));
					break;
				default:
					writer.WriteNumberValue(Convert.ToDouble(value));
					break;
			}
		}
	}
}
