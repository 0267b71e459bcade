// The host's part: builds what each scene would hold, as the scene files of the game would, when a scene loads.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// A scene's root is built inactive and switched on once its fields are set, as a scene load wakes its objects.
	public static GameObject Make(string name, GameObject parent)
	{
		// With a null parent the object becomes a root of its own, outside any scene root.
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		T c = go.AddComponent<T>();
		// Fields come as name and value pairs, so their count must be even. For example, "id", 3
		// sets ItemBuy's id to 3.
		for (int i = 0; i < fields.Length; i += 2)
		{
			// GetField searches only T's own private fields and the public ones it inherits, so a
			// name that matches nothing gives null here and the call throws.
			typeof(T).GetField((string)fields[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, fields[i + 1]);
		}
		return c;
	}

	public static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		GameObject go = Make(name, parent);
		// A trigger with no collider, so Program.Tap lets every tap through to the named method.
		go.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(target, method));
		return go;
	}

	public static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static void Build(string scene)
	{
		GameObject root = Make(scene, null);
		root.SetActive(false);
		// Any other scene name, such as Intro, gets only its empty root.
		if (scene == "Splash") Splash(root);
		else if (scene == "Map1") Map(root);
		else if (scene == "Main") Game(root);
		root.SetActive(true);
	}

	static void Splash(GameObject root)
	{
		GameObject splash = Make("Splash", root);
		// Splash, Terms and both checks start switched off. The four Terms buttons can take no tap
		// until Terms is switched on, since Notify needs the object active in the hierarchy.
		splash.SetActive(false);
		GameObject terms = Make("Terms", root);
		terms.SetActive(false);
		GameObject termsCheck = Make("terms_check", terms);
		GameObject privacyCheck = Make("privacy_check", terms);
		termsCheck.SetActive(false);
		privacyCheck.SetActive(false);
		GameObject manager = Make("SplashManager", root);
		manager.AddComponent<PermissionTest>();
		// These names must match SplashManager's fields exactly, or Add throws.
		SplashManager splashManager = Add<SplashManager>(manager, "masangsplash", splash, "m_termsObj", terms,
			"m_terms_checkObj", termsCheck, "m_privacy_checkObj", privacyCheck);
		Button("terms_default", terms, splashManager, "OnTermsDefault");
		Button("privacy_default", terms, splashManager, "OnPrivacyDefault");
		Button("Button (ViewTerms)", terms, splashManager, "OnViewTerms");
		Button("Button (ViewPrivacy)", terms, splashManager, "OnViewPrivacy");
		// It has no parent, so it does not wait for the scene root's SetActive(true).
		Make("IAPManager", null).AddComponent<IAPManager>();
	}

	static void Map(GameObject root)
	{
		Add<AudioSource>(Make("BGM", root));
		Add<AudioSource>(Make("Effect", root));
		GameObject anchor = Make("Anchor", root);
		Label("Label (Rubs)", anchor, "0");
		Make("Sprite (Rubs)", anchor).AddComponent<UISprite>().spriteName = "Rubs";
		// GameObject.Find("Popup") in OpenGemShop places the gem shop under this object.
		Make("Popup", root);
		GameObject area = Make("Area", root);
		// StageMain.Start reads the number after the dash, 3 or 6, to remove objects already
		// collected.
		foreach (string name in new[] { "ClickCash-3", "ClickCash-6" })
		{
			GameObject cash = Make(name, area);
			Add<Animation>(cash);
			// This collider lets Program.Tap refuse the tap once it is switched off.
			Add<BoxCollider>(cash);
			Label("Num", Make("ani", cash), string.Empty);
			Make("Rubs", cash).AddComponent<UISprite>().spriteName = "Rubs";
			Make("Fx_default", cash);
			cash.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(cash.AddComponent<ClickObjCash>(), "OnClickCash"));
		}
		GameObject option = Make("OptionWindow", root);
		GameObject bgmOn = Make("Button (BgmOn)", option), bgmOff = Make("Button (BgmOff)", option);
		GameObject fxOn = Make("Button (FxOn)", option), fxOff = Make("Button (FxOff)", option);
		OptionWindow window = Add<OptionWindow>(option, "bgmon", bgmOn, "bgmoff", bgmOff, "fxsoundon", fxOn, "fxsoundoff", fxOff);
		bgmOn.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(window, "OnBgmOn"));
		bgmOff.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(window, "OnBgmOff"));
		fxOn.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(window, "OnFxSoundOn"));
		fxOff.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(window, "OnFxSoundOff"));
		Button("Button (Help)", option, window, "OnHelp");
		string[] names = { "Hammer", "Bomb", "Shuffle", "Rainbow", "Cross", "Time", "Heart", "Egg" };
		foreach (string table in new[] { "ItemMgr", "ItemMgrKor", "ItemMgrEng", "ItemMgrJP" })
		{
			// These types are looked up in an assembly named Game. All four derive from ItemMgr,
			// so the cast holds.
			ItemMgr mgr = (ItemMgr)Make(table, root).AddComponent(Type.GetType(table + ", Game"));
			mgr.m_strItemName = names;
			// Each description carries its table's name, such as "Hammer (ItemMgrEng)", so the
			// output shows which language table was read.
			mgr.m_strItemDesc = Array.ConvertAll(names, n => n + " (" + table + ")");
		}
		GameObject card = Make("ItemBuy", root);
		UISprite image = Make("Sprite (Item)", card).AddComponent<UISprite>();
		image.spriteName = "Item-0";
		Add<ItemBuy>(card, "id", 3, "title", Label("Label (Title)", card, string.Empty),
			"image", image, "price", Label("Label (Price)", card, string.Empty),
			"description", Label("Label (Desc)", card, string.Empty), "piece1", Label("Label (Piece1)", card, "pc"),
			"piece2", Label("Label (Piece2)", card, "pc"), "num1", Label("Label (Num1)", card, "1"), "num2", Label("Label (Num2)", card, "3"));
		// StageMain is created inside the call; its OnRubs opens the gem shop under Popup.
		Button("Button (Rubs)", anchor, Make("StageMain", root).AddComponent<StageMain>(), "OnRubs");
	}

	static void Game(GameObject root)
	{
		Add<AudioSource>(Make("BGM", root));
		GameObject popup = Make("Popup", root);
		// ShowClearAds reaches this through Popup with transform.Find, which also finds inactive
		// children, and switches it on.
		Make("PreShowAdsBg", popup).SetActive(false);
		GameObject anchor = Make("Anchor", root);
		// GamePlay.UpdateCash finds this label by name to show the gem count.
		Label("Label (Rubs)", anchor, "0");
		Make("Progress Bar", anchor).AddComponent<UISlider>();
		Make("GamePlay", root).AddComponent<GamePlay>();
	}
}
