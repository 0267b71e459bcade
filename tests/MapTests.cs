/*
 * Loads the Map1 scene and checks its sound options, help popup, item card, click-cash pickups and
 * sprite localization, together with the saved flags that outlast Host.Reset. Map returns the
 * scene's root object, so the card tests can set ItemBuy.id before a frame draws the card. On
 * checks only whether an active object with the name exists. A stored flag of 1 means that sound
 * is off, as seen through Muted and NGUITools.soundVolume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests : GameTest
{
	static GameObject Map()
	{
		SceneManager.LoadScene("Map1");
		return GameObject.Find("Map1");
	}

	/// <summary>
	/// GameObject.Find skips inactive objects, so this is false both for a missing button and for a
	/// deactivated one.
	/// </summary>
	static bool On(string name) => GameObject.Find(name) != null;


	[Fact]
	public void Option_buttons_store_flags_mute_music_or_effects_and_the_map_shows_the_stored_state()
	{
		Map();
		Host.Frame(0f);
		Assert.True(On("Button (BgmOn)") && !On("Button (BgmOff)") && On("Button (FxOn)"));
		// Tapping BgmOn swaps it for BgmOff and stores IsBGSound = 1. Only the BGM source is
		// muted, and the effect volume stays at 1.
		Tap("Button (BgmOn)");
		Assert.True(!On("Button (BgmOn)") && On("Button (BgmOff)"));
		Assert.Equal(1, MyInfo.Instance.IsBGSound);
		Assert.True(Muted("BGM") && !Muted("Effect"));
		Assert.Equal(1f, NGUITools.soundVolume);
		// Turning effects off stores IsEffSound = 1, mutes the Effect source and drops NGUI's
		// sound volume to 0.
		Tap("Button (FxOn)");
		Assert.Equal(1, MyInfo.Instance.IsEffSound);
		Assert.True(Muted("BGM") && Muted("Effect"));
		Assert.Equal(0f, NGUITools.soundVolume);
		Tap("Button (BgmOff)");
		Assert.True(!Muted("BGM") && Muted("Effect"));
		// After the reset, the map reads the stored flags back: music was turned on again before
		// the reset, and effects stay off.
		Host.Reset();
		Map();
		Host.Frame(0f);
		Assert.True(On("Button (BgmOn)") && !On("Button (FxOn)") && On("Button (FxOff)"));
		Assert.True(!Muted("BGM") && Muted("Effect"));
		// Turning effects back on clears the flag, unmutes Effect and restores NGUI's volume to 1.
		Tap("Button (FxOff)");
		Assert.Equal(0, MyInfo.Instance.IsEffSound);
		Assert.True(!Muted("Effect") && On("Button (FxOn)"));
		Assert.Equal(1f, NGUITools.soundVolume);
	}

	[Fact]
	public void UpdateSound_follows_music_only_for_sources_named_exactly_BGM_inactive_ones_included()
	{
		// Only the object named exactly BGM follows the music flag, and it does so even while
		// inactive. BGM (2) follows the effect flag instead.
		GameObject bgm = new GameObject("BGM"), other = new GameObject("BGM (2)");
		bgm.SetActive(false);
		AudioSource a = bgm.AddComponent<AudioSource>(), b = other.AddComponent<AudioSource>();
		MyInfo.Instance.IsBGSound = 1;
		MyInfo.Instance.UpdateSound();
		Assert.True(a.mute && !b.mute);
		MyInfo.Instance.IsBGSound = 0;
		MyInfo.Instance.IsEffSound = 1;
		MyInfo.Instance.UpdateSound();
		Assert.True(!a.mute && b.mute);
	}

	[Fact]
	public void Help_opens_the_help_popup_under_Popup_and_its_close_button_removes_it()
	{
		Map();
		Host.Frame(0f);
		Tap("Button (Help)");
		GameObject help = GameObject.Find("HelpPopup(Clone)");
		// The help clone is parented under the Popup object.
		Assert.Same(GameObject.Find("Popup").transform, help.transform.parent);
		Tap("CloseButton (Help)");
		// Unity's overloaded == makes a destroyed GameObject equal null, which is how the kept
		// reference shows that the popup was removed.
		Assert.True(help == null);
	}

	/// <summary>
	/// Stores the language and sets the item id on the map's ItemBuy before the frame that draws
	/// the card, then returns the named label's text. The card stays up, so callers can read its
	/// other labels afterwards.
	/// </summary>
	static string Card(int language, int id, string label)
	{
		MyInfo.Instance.SaveLanguage = language;
		Map().transform.Find("ItemBuy").GetComponent<ItemBuy>().id = id;
		Host.Frame(0f);
		return GameObject.Find(label).GetComponent<UILabel>().text;
	}


	static string Sprite => GameObject.Find("Sprite (Item)").GetComponent<UISprite>().spriteName;

	[Fact]
	public void Item_card_shows_name_description_price_and_sprite_in_the_saved_language()
	{
		// Language 0 takes the description from ItemMgrKor. Id 3 is Rainbow, priced 100, with
		// sprite Item-3 and the piece label shown.
		Assert.Equal("Rainbow (ItemMgrKor)", Card(0, 3, "Label (Desc)"));
		Assert.Equal("Rainbow", Text("Label (Title)"));
		Assert.Equal("100", Text("Label (Price)"));
		Assert.Equal("Item-3", Sprite);
		Assert.True(On("Label (Piece1)"));
	}

	[Fact]
	public void Item_card_falls_back_to_the_general_table_and_prices_heart_50_and_egg_100()
	{
		// Language 2 falls back to the general ItemMgr table, where the heart costs 50. Language 3
		// uses ItemMgrJP, where the egg costs 100.
		Assert.Equal("Heart (ItemMgr)", Card(2, 6, "Label (Desc)"));
		Assert.Equal("Heart", Sprite);
		Assert.Equal("50", Text("Label (Price)"));
		Assert.Equal("Egg (ItemMgrJP)", Card(3, 7, "Label (Desc)"));
		Assert.Equal("Egg", Sprite);
		Assert.Equal("100", Text("Label (Price)"));
	}

	[Fact]
	public void Item_card_in_language_1_uses_its_table_shifts_num_labels_and_hides_pieces()
	{
		Assert.Equal("Hammer (ItemMgrEng)", Card(1, 0, "Label (Desc)"));
		// Language 1 moves both num labels to x = 10 and hides the two piece labels.
		Assert.Equal(10f, GameObject.Find("Label (Num1)").transform.localPosition.x);
		Assert.Equal(10f, GameObject.Find("Label (Num2)").transform.localPosition.x);
		Assert.False(On("Label (Piece1)") || On("Label (Piece2)"));
	}

	[Fact]
	public void Click_cash_grants_10_to_49_gems_once_shows_them_and_stays_gone_after_a_restart()
	{
		Map();
		Host.Frame(0f);
		// The reference is kept so that its collider, label and later destruction can still be
		// checked once Find stops returning it.
		GameObject cash = GameObject.Find("ClickCash-3");
		Tap("ClickCash-3");
		int n = MyInfo.Instance.SaveJewel;
		// A second tap adds nothing. The grant is stored as flag 1 for id 3 only, and id 6 stays
		// 0.
		Tap("ClickCash-3");
		Assert.Equal(n, MyInfo.Instance.SaveJewel);
		Assert.InRange(n, 10, 49);
		Assert.Equal(1, MyInfo.Instance.GetClickObjCash(3));
		Assert.Equal(0, MyInfo.Instance.GetClickObjCash(6));
		Assert.False(cash.GetComponent<BoxCollider>().enabled);
		Assert.Equal("x" + n, cash.transform.Find("ani/Num").GetComponent<UILabel>().text);
		Assert.Equal(n.ToString(), Text("Label (Rubs)"));
		// Grants of 40 or more use the jackpot clip and shot prefab: 45 gives
		// ClickCash_click_jackpot, while 23 gives ClickCash_click.
		string jackpot = n >= 40 ? "_jackpot" : "";
		Assert.Equal("ClickCash_click" + jackpot, cash.GetComponent<Animation>().clip);
		// After 1.1 s the shot clone is tweening toward the gem counter sprite and the pickup's
		// Rubs and Fx_default children are off. Another 1.1 s removes both objects.
		Host.Run(1.1f);
		GameObject shot = GameObject.Find("ClickCashShot" + jackpot + "(Clone)");
		Assert.Same(GameObject.Find("Sprite (Rubs)").transform, shot.GetComponent<TweenTransform>().to);
		Assert.False(cash.transform.Find("Rubs").gameObject.activeSelf || cash.transform.Find("Fx_default").gameObject.activeSelf);
		Host.Run(1.1f);
		Assert.True(cash == null && shot == null);
		Host.Reset();
		Map();
		Host.Frame(0f);
		// The stored flag keeps id 3 off the map after a restart while id 6 still appears, and the
		// gem total persists.
		Assert.False(On("ClickCash-3"));
		Assert.True(On("ClickCash-6"));
		Assert.Equal(n.ToString(), Text("Label (Rubs)"));
	}

	[Fact]
	public void Sprite_localization_appends_Global_except_for_language_2()
	{
		UISprite s = new GameObject("S").AddComponent<UISprite>();
		s.spriteName = "Title";
		s.gameObject.AddComponent<SpriteLocalization>();
		Host.Frame(0f);
		Assert.Equal("Title_Global", s.spriteName);
		// With language 2, a second SpriteLocalization adds no suffix, so the name stays
		// Title_Global instead of taking the suffix twice.
		MyInfo.Instance.SaveLanguage = 2;
		s.gameObject.AddComponent<SpriteLocalization>();
		Host.Frame(0f);
		Assert.Equal("Title_Global", s.spriteName);
	}
}
