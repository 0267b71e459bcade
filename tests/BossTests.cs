/*
 * Tests start the main game, set the boss life fields directly and call the update methods. They
 * then read each boss's animation clip, its damage labels and its HP bar value and colour by name.
 * The expected values fix the colour thresholds, the animation sequence over time and the big boss
 * counter resets. The last test also checks how a big boss resource name is picked from the stage
 * number.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
	/// <summary>
	/// Green is (194, 255, 0) and Orange is (255, 110, 0) on a 0 to 255 scale.
	/// </summary>
	static readonly Color Green = new Color(194f / 255f, 1f, 0f), Orange = new Color(1f, 110f / 255f, 0f);
	static string Clip(string boss) => GameObject.Find(boss).GetComponent<Animation>().clip;
	static (float, Color) Bar(GameObject bar) =>
		(bar.GetComponent<UISlider>().value, bar.transform.Find("Foreground").GetComponent<UISprite>().color);
	/// <summary>
	/// Counts only labels named Label with this exact text, so a damage number that is shown twice
	/// would count 2.
	/// </summary>
	static int Numbers(string boss, string text) =>
		GameObject.Find(boss).GetComponentsInChildren<UILabel>().Count(l => l.name == "Label" && l.text == text);

	[Fact]
	public void A_hit_boss_shows_its_bar_band_and_damage_once_and_the_second_hit_stuns()
	{
		GamePlay gp = StartMain(10);
		Assert.Equal(new[] { 1, 1, 1, 4, 5, 2, 3, 3 }, new[] { gp.m_nStartBoss1Row, gp.m_nStartBoss1Col, gp.m_nStartBoss2Row,
			gp.m_nStartBoss2Col, gp.m_nStartBoss3Row, gp.m_nStartBoss3Col, gp.m_nBigBoss1Row, gp.m_nBigBoss1Col });
		gp.m_nBoss1Life = 50;
		gp.m_nBossDamage = 7;
		gp.UpdateBossLife();
		// The hit plays Damage, zeroes the pending damage and shows one "7".
		Assert.Equal(("Damage", 0, 1), (Clip("Boss1"), gp.m_nBossDamage, Numbers("Boss1", "7")));
		// A life of 50 giving 0.5 means the first boss has a maximum of 100.
		Assert.Equal((0.5f, Orange), Bar(gp.m_BossHpProgress));
		Assert.Equal("Boss1", gp.m_BossHpProgress.transform.parent.parent.name);
		gp.UpdateBossLife();
		// The second update shows no new number, because the damage is now 0, and the boss is
		// stunned.
		Assert.Equal(("Stun", 1), (Clip("Boss1"), Numbers("Boss1", "7")));
		Host.Run(2.1f);
		// After 2.1 seconds the number is gone and the clip is Hp50.
		Assert.Equal(("Hp50", 0), (Clip("Boss1"), Numbers("Boss1", "7")));
	}

	[Fact]
	public void Bars_turn_orange_at_60_and_red_at_20_percent_heals_show_and_a_ready_boss_keeps_its_attack_pose()
	{
		GamePlay gp = StartMain(10);
		gp.m_nBoss1Life = 61;
		gp.UpdateBossLife(true);
		gp.m_nBoss2Life = 72;
		gp.UpdateBoss2Life(true);
		gp.m_nBoss3Life = 30;
		gp.m_nCheckBoss3AttackTurn = 4;
		gp.m_nBossDamage = 5;
		gp.UpdateBoss3Life(true, 2);
		Assert.Equal(("Heal", "BossHeal(Clone)", 1), (Clip("Boss3"), GameObject.Find("Label").transform.parent.name, Numbers("Boss3", "5")));
		// 61/100 stays green, 72 gives 0.6 and orange (so a maximum of 120), and 30 gives 0.2 and
		// red (so a maximum of 150).
		Assert.Equal(((0.61f, Green), (0.6f, Orange), (0.2f, Color.red)), (Bar(gp.m_BossHpProgress), Bar(gp.m_Boss2HpProgress), Bar(gp.m_Boss3HpProgress)));
		Host.Run(0.8f);
		Assert.Equal(("Default", "Hp50", "AttackReady"), (Clip("Boss1"), Clip("Boss2"), Clip("Boss3")));
	}

	[Fact]
	public void Big_boss_resets_its_attack_counters_once_at_60_and_once_at_20_percent()
	{
		GamePlay gp = StartMain(10);
		int Hit(int life)
		{
			gp.m_nBigBoss1Life = life;
			gp.m_nCheckBigBoss1Attac1Turn = gp.m_nCheckBigBoss1Attac2Turn = gp.m_nCheckBigBoss1Attac3Turn = 2;
			gp.UpdateBigBossLife();
			return gp.m_nCheckBigBoss1Attac1Turn + gp.m_nCheckBigBoss1Attac2Turn + gp.m_nCheckBigBoss1Attac3Turn;
		}
		// The counters start at 2 each, so 6 means no reset and 0 means a reset. With the 0.1 bar
		// at a life of 50, the maximum is 500, so 300 is 60% and 100 is 20%.
		Assert.Equal(new[] { 6, 0, 6, 0, 6 }, new[] { Hit(400), Hit(300), Hit(250), Hit(100), Hit(50) });
		Assert.Equal(("Damage", (0.1f, Color.red)), (Clip("BigBoss(Clone)"), Bar(gp.m_BigBossHpProgress)));
		gp.ishalfbigbosslife = gp.isquabigbosslife = true;
		// With both flags set, a life of 50 resets the counters again and 250 does not.
		Assert.Equal(new[] { 0, 6 }, new[] { Hit(50), Hit(250) });
	}

	[Fact]
	public void Big_boss_stages_name_theme_and_grade_and_a_missing_prefab_falls_back_to_the_default()
	{
		Loader.StageResourcesLoader l = Loader.StageResourcesLoader.Instance;
		const string f = "Prefabs/Squares/BigBoss{0}{1}", d = "Prefabs/Squares/BigBoss";
		// Stage 60 gives the fallback string x.
		Assert.Equal(new[] { d + "1A", d + "1E", d + "2A", d + "3E", "x" },
			new[] { 59, 299, 359, 899, 60 }.Select(s => l.GetBigBossResourceName(s, f, "x")));
		Assert.Equal("BigBoss", l.GetBigBossPrefab(59, f, d).name);
		// If the default path is also missing, the result is null.
		Assert.Null(l.GetBigBossPrefab(59, f, "Prefabs/None"));
		StartMain(10);
		// Square (3, 3) is the big boss start position asserted in the first test.
		Assert.Equal("BigBoss(Clone)", Map.Instance.GetSquare(3, 3).blockObjects[0].name);
	}
}
