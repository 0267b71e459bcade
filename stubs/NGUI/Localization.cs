// Stand-in for NGUI's Localization and UILocalize: texts come from the TextAsset Resources/Localization (CSV with no quoted cells, first language column).
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string> dict;

	public static string Get(string key)
	{
		if (dict == null)
		{
			dict = new Dictionary<string, string>();
			TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
			if (asset != null)
			{
				string[] lines = asset.text.Replace("\r", "").Split('\n');
				// The first line is the header: KEY, then one column a language.
				for (int i = 1; i < lines.Length; i++)
				{
					string[] cells = lines[i].Split(',');
					if (cells.Length > 1)
					{
						dict[cells[0]] = cells[1];
					}
				}
			}
		}
		string value;
		return dict.TryGetValue(key, out value) ? value : key;
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	void OnEnable()
	{
		UILabel label = GetComponent<UILabel>();
		if (!string.IsNullOrEmpty(key) && label != null)
		{
			label.text = Localization.Get(key);
		}
	}
}
