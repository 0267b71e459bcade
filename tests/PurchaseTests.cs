/*
 * Runs gem purchases through the in-game revive shop and the map's shop, with
 * UnityPurchasing.TestPays deciding whether a purchase pays. It also checks the leaderboard and
 * achievement reports that GamecenterMgr records. Gems holds the jewels expected for each product,
 * indexed like the Gem-0 to Gem-3 buttons.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class PurchaseTests : GameTest
{
	static readonly int[] Gems = { 250, 1200, 3000, 10000 };

	[Fact]
	public void Paid_gems_from_the_revive_shop_are_added_shown_with_the_result_popup_and_the_shop_closes()
	{
		GamePlay gp = StartMain(0);
		gp.m_nMoveLeft = 0;
		Host.Frame(0f);
		Tap("Button (OutOfMoves)");
		UnityPurchasing.TestPays = true;
		// Each paid purchase closes the shop, so later rounds reopen it with OnRubs. Totals run
		// 250, 1450, 4450 and 14450, in both the jewel count and the label.
		for (int i = 0, total = 0; i < 4; i++)
		{
			if (i > 0) gp.OnRubs();
			Tap("Gem-" + i);
			total += Gems[i];
			Assert.Equal((total, total.ToString()), (MyInfo.Instance.SaveJewel, Text("Label (Rubs)")));
			Assert.Null(GameObject.Find("Gem-0"));
		}
		// One result popup remains after the loop, and its OK button removes it.
		Tap("Button (PurchaseOK)");
		Assert.Null(GameObject.Find("Button (PurchaseOK)"));
	}

	[Fact]
	public void An_unpaid_purchase_in_the_game_closes_the_shop_and_its_one_notice_leads_to_the_fail_popup()
	{
		GamePlay gp = StartMain(0);
		gp.OnRubs();
		Tap("Gem-2");
		Assert.Equal((0, null), (MyInfo.Instance.SaveJewel, GameObject.Find("Gem-2")));
		GameObject notice = gp.m_BuyFailPopup;
		// A second failure reuses the notice that is already open instead of creating another.
		gp.BuyFail("again");
		Assert.Same(notice, gp.m_BuyFailPopup);
		Tap("Button (Purchase)");
		Assert.Null(GameObject.Find("Button (Purchase)"));
		Assert.NotNull(GameObject.Find("FailPopup"));
	}

	[Fact]
	public void On_the_map_the_gem_button_opens_the_shop_paid_purchases_add_each_products_gems_and_close_it_unpaid_only_closes_it()
	{
		new GameObject("IAPManager").AddComponent<IAPManager>();
		IAPManager.instance.Init();
		SceneManager.LoadScene("Map1");
		Host.Frame(0f);
		// Round 4 buys Gem-0 again without paying: the shop still closes, but the total stays at
		// 14450.
		for (int i = 0, total = 0; i < 5; i++)
		{
			Tap("Button (Rubs)");
			UnityPurchasing.TestPays = i < 4;
			Tap("Gem-" + i % 4);
			total += i < 4 ? Gems[i] : 0;
			Assert.Equal((total, total.ToString(), null), (MyInfo.Instance.SaveJewel, Text("Label (Rubs)"), GameObject.Find("Gem Shop(Clone)")));
		}
		Tap("Button (Rubs)");
		Tap("Button (CloseShop)");
		Assert.Null(GameObject.Find("Gem Shop(Clone)"));
	}

	[Fact]
	public void The_tenth_revive_tap_reports_the_achievement_once()
	{
		// A stored count of 8 makes the first tap the ninth revive. The tenth reports the
		// achievement at 100, and the eleventh reports nothing more.
		PlayerPrefs.SetInt("GameRevivalCount", 8);
		StartMain(0).m_nMoveLeft = 0;
		Host.Frame(0f);
		Tap("Button (OutOfMoves)");
		Assert.Empty(GamecenterMgr.Instance.Achievements);
		Tap("Button (OutOfMoves)");
		Tap("Button (OutOfMoves)");
		Assert.Equal(new[] { ("ACHIEVEMENT_10_REVIVAL_ID", 100.0) }, GamecenterMgr.Instance.Achievements);
	}

	[Fact]
	public void Scores_above_two_billion_post_capped_and_the_high_stage_posts_as_is()
	{
		// A score above 2,000,000,000 is posted as 2,000,000,000, while 1,999,999,999 and stage
		// 120 are posted unchanged.
		MyInfo.Instance.DoPostScore(2000000001);
		MyInfo.Instance.DoPostScore(1999999999);
		MyInfo.Instance.DoPostHighStage(120);
		Assert.Equal(new[] { ("YOUR_SCORE_LEADERBOARD_ID", 2000000000L), ("YOUR_SCORE_LEADERBOARD_ID", 1999999999L),
			("YOUR_STAGE_LEADERBOARD_ID", 120L) }, GamecenterMgr.Instance.Scores);
	}
}
