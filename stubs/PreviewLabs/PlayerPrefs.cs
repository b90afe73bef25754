// Stand-in for PreviewLabs.PlayerPrefs: a key/value store kept in memory and written to
// PlayerPrefs.txt in Application.persistentDataPath by Flush, read back by ReadPrefs. Each line is
// key, type and value separated by tabs; backslashes, tabs and line breaks in strings are escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		static string FilePath { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerPrefs.txt"); } }

		public static void ReadPrefs()
		{
			prefs.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string v = Unescape(f[2]);
				switch (f[1])
				{
					case "int": prefs[f[0]] = int.Parse(v, CultureInfo.InvariantCulture); break;
					case "long": prefs[f[0]] = long.Parse(v, CultureInfo.InvariantCulture); break;
					case "float": prefs[f[0]] = float.Parse(v, CultureInfo.InvariantCulture); break;
					case "bool": prefs[f[0]] = v == "1"; break;
					default: prefs[f[0]] = v; break;
				}
			}
		}

		public static void Flush()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in prefs)
			{
				object o = kv.Value;
				string type = o is int ? "int" : o is long ? "long" : o is float ? "float" : o is bool ? "bool" : "string";
				string v = o is bool ? ((bool)o ? "1" : "0") : Convert.ToString(o, CultureInfo.InvariantCulture);
				sb.Append(kv.Key).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, sb.ToString());
		}

		public static void DeleteAll() { prefs.Clear(); }

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }

		static T Get<T>(string key, T defaultValue)
		{
			object o;
			return prefs.TryGetValue(key, out o) && o is T ? (T)o : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static long GetLong(string key) { return Get(key, 0L); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static bool GetBool(string key) { return Get(key, false); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetLong(string key, long value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetBool(string key, bool value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}
	}
}
