// Stand-in for Google's cloud save service: the saved string is kept in a file under Application.persistentDataPath; no network is used.
using System;
using System.IO;
using UnityEngine;

public class GoogleCloudManager
{
	public Action<string> loadDataCallback;
	public Action loadDataFailCallback;

	static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "cloudsave.txt"); }
	}

	public void SaveToCloud(string data)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, data);
	}

	public void LoadFromCloud()
	{
		if (File.Exists(FilePath))
		{
			loadDataCallback?.Invoke(File.ReadAllText(FilePath));
		}
		else
		{
			loadDataFailCallback?.Invoke();
		}
	}
}
