// Stand-in for the NCMB (NIFCLOUD mobile backend) plug-in (no cloud here): records are stored and queried
// for real, one JSON file a record at $NCMB_DIR/<className>/<objectId>.json (default: the temp folder's
// ncmb-cloud). That folder plays the cloud for every copy of the game that points at it. Callbacks run
// on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using StandIn;

namespace NCMB
{
	public delegate void NCMBCallback(NCMBException error);
	public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);

	public class NCMBException : Exception
	{
		public NCMBException(string message) : base(message) { }
	}

	public class NCMBObject
	{
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public string ClassName { get; private set; }
		public string ObjectId { get; set; }

		public NCMBObject(string className)
		{
			ClassName = className;
		}

		public object this[string key] {
			get { return fields[key]; }
			set { fields[key] = value; }
		}

		// Creates the record when ObjectId is empty (and sets ObjectId), otherwise updates the stored
		// record with the fields set here; an update of a record that does not exist fails.
		public void SaveAsync(NCMBCallback callback)
		{
			PlugInFrames.Post(() => {
				NCMBException error = null;
				try {
					Dictionary<string, object> record;
					string now = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
					if (string.IsNullOrEmpty(ObjectId)) {
						record = new Dictionary<string, object>();
						record["createDate"] = now;
						ObjectId = Cloud.NewId();
					} else {
						record = Cloud.Read(Cloud.PathOf(ClassName, ObjectId));
						if (record == null) throw new NCMBException("No data available.");
					}
					foreach (KeyValuePair<string, object> kv in fields) record[kv.Key] = kv.Value;
					record["objectId"] = ObjectId;
					record["updateDate"] = now;
					Directory.CreateDirectory(Path.Combine(Cloud.Dir, ClassName));
					File.WriteAllText(Cloud.PathOf(ClassName, ObjectId), JsonSerializer.Serialize(record));
				} catch (NCMBException e) {
					error = e;
				} catch (Exception e) {
					error = new NCMBException(e.Message);
				}
				if (callback != null) callback(error);
			});
		}

		internal static NCMBObject FromRecord(string className, Dictionary<string, object> record)
		{
			NCMBObject o = new NCMBObject(className);
			foreach (KeyValuePair<string, object> kv in record) {
				if (kv.Key == "objectId") o.ObjectId = kv.Value as string;
				else o.fields[kv.Key] = kv.Value;
			}
			return o;
		}
	}

	public class NCMBQuery<T> where T : NCMBObject
	{
		readonly string className;
		readonly Dictionary<string, object> equals = new Dictionary<string, object>();

		public NCMBQuery(string className)
		{
			this.className = className;
		}

		public NCMBQuery<T> WhereEqualTo(string key, object value)
		{
			equals[key] = value;
			return this;
		}

		// Lists the records of the class whose fields equal every WhereEqualTo value (none: an empty list).
		public void FindAsync(NCMBQueryCallback<T> callback)
		{
			PlugInFrames.Post(() => {
				List<T> found = new List<T>();
				NCMBException error = null;
				try {
					string dir = Path.Combine(Cloud.Dir, className);
					string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.json") : new string[0];
					foreach (string file in files.OrderBy(f => f, StringComparer.Ordinal)) {
						Dictionary<string, object> record = Cloud.Read(file);
						if (record != null && equals.All(kv => record.ContainsKey(kv.Key) && Cloud.Same(record[kv.Key], kv.Value)))
							found.Add((T)NCMBObject.FromRecord(className, record));
					}
				} catch (Exception e) {
					error = new NCMBException(e.Message);
				}
				callback(error == null ? found : null, error);
			});
		}
	}

	static class Cloud
	{
		const string ID_CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		static readonly Random random = new Random();

		public static string Dir {
			get {
				string dir = Environment.GetEnvironmentVariable("NCMB_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "ncmb-cloud") : dir;
			}
		}

		public static string NewId()
		{
			char[] id = new char[16];
			for (int i = 0; i < id.Length; i++) id[i] = ID_CHARS[random.Next(ID_CHARS.Length)];
			return new string(id);
		}

		// The record's file, or null for an id that cannot name one.
		public static string PathOf(string className, string objectId)
		{
			if (objectId.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || objectId.StartsWith(".")) return null;
			return Path.Combine(Dir, className, objectId + ".json");
		}

		public static Dictionary<string, object> Read(string file)
		{
			if (file == null || !File.Exists(file)) return null;
			Dictionary<string, JsonElement> raw = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file));
			Dictionary<string, object> record = new Dictionary<string, object>();
			foreach (KeyValuePair<string, JsonElement> kv in raw) record[kv.Key] = Value(kv.Value);
			return record;
		}

		static object Value(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			case JsonValueKind.Null: return null;
			default: return e.GetRawText();
			}
		}

		public static bool Same(object a, object b)
		{
			return Convert.ToString(a, CultureInfo.InvariantCulture) == Convert.ToString(b, CultureInfo.InvariantCulture);
		}
	}
}
