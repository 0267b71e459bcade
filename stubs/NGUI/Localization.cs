// Stand-in for NGUI's Localization and UILocalize: texts come from the TextAsset Resources/Localization (CSV, first language column).
using System.Collections.Generic;
using System.Text;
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
					List<string> cells = SplitCsv(lines[i]);
					if (cells.Count > 1)
					{
						dict[cells[0]] = cells[1];
					}
				}
			}
		}
		string value;
		return dict.TryGetValue(key, out value) ? value : key;
	}

	// Splits one CSV line; a cell may be "quoted" to hold commas, and "" inside quotes is one quote.
	static List<string> SplitCsv(string line)
	{
		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (c == '"')
			{
				if (quoted && i + 1 < line.Length && line[i + 1] == '"')
				{
					cell.Append('"');
					i++;
				}
				else
				{
					quoted = !quoted;
				}
			}
			else if (c == ',' && !quoted)
			{
				cells.Add(cell.ToString());
				cell.Clear();
			}
			else
			{
				cell.Append(c);
			}
		}
		cells.Add(cell.ToString());
		return cells;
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
