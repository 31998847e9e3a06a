// Stand-in for Unity's PlayerPrefs: integers kept in a file in the working folder, read at first
// use and written on Save.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, int> ();
					if (File.Exists (FileName)) {
						foreach (string line in File.ReadAllLines (FileName).Where (l => l.Contains ('='))) {
							int split = line.LastIndexOf ('=');
							values[line.Substring (0, split)] = int.Parse (line.Substring (split + 1));
						}
					}
				}
				return values;
			}
		}

		public static int GetInt (string key)
		{
			int value;
			return Values.TryGetValue (key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value)
		{
			Values[key] = value;
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
		}

		public static void Save ()
		{
			File.WriteAllLines (FileName, Values.Select (p => p.Key + "=" + p.Value));
		}
	}
}
