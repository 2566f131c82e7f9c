// Part of the engine stand-in (stubs/UnityEngine): a plain replacement for Unity's PlayerPrefs, written from the project's calls.
// Kept in Application.persistentDataPath/PlayerPrefs.txt, one "key<TAB>value" a line (backslash, tab and newline escaped),
// loaded when first used (again if the folder changes) and written on every Set and on Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		static Dictionary<string, string> Prefs {
			get {
				string path = FilePath;
				if (prefs == null || loadedFrom != path) {
					prefs = new Dictionary<string, string>();
					loadedFrom = path;
					if (File.Exists(path)) {
						foreach (string line in File.ReadAllLines(path)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) prefs[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
					}
				}
				return prefs;
			}
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Prefs) lines.Add(Escape(p.Key) + "\t" + Escape(p.Value));
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllLines(loadedFrom, lines);
		}

		public static void SetFloat(string key, float value)
		{
			Prefs[key] = value.ToString("R", CultureInfo.InvariantCulture);
			Save();
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string s;
			float f;
			return Prefs.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}
	}
}
