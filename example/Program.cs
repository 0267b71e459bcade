// The host's part for the example: builds what each scene would hold, runs frames and delivers taps.
// Reads one command a line: `scene NAME`, `tap NAME`, `wait SECONDS`, `show`.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	static void Main()
	{
		// Registered before the first load so that Splash, and every scene a `scene` command loads
		// later, is filled by Scenes.Build from the scene's name.
		SceneManager.sceneLoaded += (scene, mode) => Scenes.Build(scene.name);
		SceneManager.LoadScene("Splash");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Splitting only at the first space keeps any spaces in the argument, so "tap Button
			// (ViewTerms)" gives the name "Button (ViewTerms)". An empty line or an unknown word
			// matches no case and is skipped.
			string[] words = line.Trim().Split(' ', 2);
			string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
			switch (words[0])
			{
			case "scene": SceneManager.LoadScene(arg); break;
			case "tap": Tap(arg); break;
			// The invariant culture makes "wait 0.5" mean half a second whatever the machine's
			// locale.
			case "wait": Host.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "show": Show(); break;
			}
		}
	}

	static void Tap(string name)
	{
		GameObject go = GameObject.Find(name);
		BoxCollider box = go == null ? null : go.GetComponent<BoxCollider>();
		// An object with no BoxCollider still gets the tap, and the buttons Scenes builds have
		// none. Only a collider that is present and switched off stops it.
		if (box != null && !box.enabled)
		{
			// NGUI delivers a tap only through an enabled collider.
			Console.WriteLine("collider off, no tap " + name);
			return;
		}
		// GameObject.Find sees only active objects, so a missing or inactive name reaches Notify
		// as null, which sends nothing. The frame still runs.
		Console.WriteLine(go == null ? "no active object " + name : "tap " + name);
		UICamera.Notify(go, "OnClick", null);
		Host.Frame(0f);
	}

	static void Show()
	{
		Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			Show(root.transform, 1);
		}
	}

	static void Show(Transform t, int depth)
	{
		// An inactive object hides its whole subtree from the listing.
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		string text = t.name;
		UILabel label = t.GetComponent<UILabel>();
		UISprite sprite = t.GetComponent<UISprite>();
		UISlider slider = t.GetComponent<UISlider>();
		Animation anim = t.GetComponent<Animation>();
		if (label != null) text += " \"" + label.text + "\"";
		if (sprite != null) text += " sprite=" + sprite.spriteName;
		if (slider != null) text += " value=" + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
		if (anim != null && !string.IsNullOrEmpty(anim.clip)) text += " playing=" + anim.clip;
		AudioSource audio = t.GetComponent<AudioSource>();
		if (audio != null) text += audio.mute ? " muted" : " sound on";
		// Two spaces per level, so roots at depth 1 are indented by two.
		Console.WriteLine(new string(' ', depth * 2) + text);
		for (int i = 0; i < t.childCount; i++)
		{
			Show(t.GetChild(i), depth + 1);
		}
	}
}
