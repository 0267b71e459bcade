/*
 * Drives the main game scene through its fail, revive, ad, progress-bar, tutorial, item and data
 * paths, and checks the labels, saved counters and scene changes that follow. Each test starts
 * from StartMain with a stage index, 0 or 10, and advances time with Host.Frame or Host.Run, so an
 * assertion only sees what the frames before it processed. F is GameObject.Find, so a null result
 * means no active object has that name, whether it was destroyed or never created.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameSceneTests : GameTest
{
	static GameObject F(string n) => GameObject.Find(n);

	/// <summary>
	/// Returns a game on stage index 0 with its move count forced to zero and then given two
	/// zero-delta frames, which is the state in which the tests below expect the out-of-moves popup
	/// to be open.
	/// </summary>
	static GamePlay OutOfMoves()
	{
		GamePlay gp = StartMain(0);
		gp.m_nMoveLeft = 0;
		Host.Frame(0f);
		Host.Frame(0f);
		return gp;
	}

	[Fact]
	public void Out_of_moves_and_out_of_time_offers_put_their_number_in_the_localized_text()
	{
		OutOfMoves();
		// With moves used up, the offer reads +10 and only the move sprite shows. A timed stage,
		// index 10, run past its limit shows +20 and only the time sprite instead.
		Assert.Equal(("+10", "Continue?", "Out of moves! Get 10 more moves?"), (Text("Label (Move)"), Text("Label1"), Text("Label2")));
		Assert.True(F("Sprite (Move)") != null && F("Sprite (Time)") == null);
		StartMain(10);
		Host.Run(5.1f);
		Assert.Equal(("+20", "Out of time! Get 20 more seconds?"), (Text("Label (Move)"), Text("Label2")));
		Assert.True(F("Sprite (Move)") == null && F("Sprite (Time)") != null);
	}

	[Fact]
	public void Time_out_offers_one_revive_paid_gives_20_s_unpaid_opens_the_shop_and_closing_fails_to_the_map()
	{
		GamePlay gp = StartMain(10);
		Host.Run(6f);
		// One timeout counts one fail and prices the revive at x100.
		Assert.Equal((1, "x100"), (gp.m_nFailCnt, Text("Label (Price)")));
		// Exactly 100 gems, so the paid revive leaves 0 and the next offer cannot be paid, which
		// sends that tap to the shop instead.
		MyInfo.Instance.SaveJewel = 100;
		Tap("Button (OutOfMoves)");
		Assert.Equal((0, 20f, 1), (MyInfo.Instance.SaveJewel, gp.m_fTimeLeft, MyInfo.Instance.curGameRevivalCount));
		Assert.Null(F("OutOfMovesPopup"));
		// The revive granted 20 s; running 20.1 s uses it up and raises the fail count to 2.
		Host.Run(20.1f);
		Assert.Equal(2, gp.m_nFailCnt);
		Tap("Button (OutOfMoves)");
		Assert.Equal(0, MyInfo.Instance.SaveJewel);
		// Closing the shop removes its gem buttons, but the out-of-moves popup still needs its own
		// close button.
		Tap("Button (CloseShop)");
		Assert.Null(F("Gem-0"));
		Tap("Button (CloseMoves)");
		// Giving up shows the fail popup for stage index 10 as Stage 11 with score 3000, records
		// one fail for that stage and a second ad check, and leaves a last Tapjoy event of
		// Stage11, 3000 and 2.
		Assert.Equal(("Stage 11", "3000", 1, 2), (Text("Label (Stage)"), Text("Label (Score)"), MyInfo.Instance.GetStageFailCount(10),
			MyInfo.Instance.GetTargetAdsCheckCount()));
		Assert.False(F("BGM").GetComponent<AudioSource>().enabled);
		TapjoyEvent e = TapjoySystem.Instance.Events[^1];
		Assert.Equal(("Stage11", 3000L, 2L), (e.Name, e.Value1, e.Value3));
		// Time scale is zeroed first, so the assertion shows that the close button puts it back to
		// 1 while loading Map1.
		Time.timeScale = 0f;
		Tap("Button (Close)");
		Assert.Equal(("Map1", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
	}

	[Fact]
	public void Paid_revive_gives_10_moves_then_fail_popup_home_restores_time_and_restart_replays_counting_each_fail_also_without_a_score_mission()
	{
		GamePlay gp = OutOfMoves();
		MyInfo.Instance.SaveJewel = 100;
		Tap("Button (OutOfMoves)");
		Assert.Equal(10, gp.m_nMoveLeft);
		gp.m_nMoveLeft = 0;
		Host.Frame(0f);
		Tap("Button (CloseMoves)");
		Time.timeScale = 0f;
		Tap("Button (Home)");
		Assert.Equal(1f, Time.timeScale);
		Tap("Button (Restart)");
		Assert.True(GamePlay.Instance != gp && F("FailPopup") == null);
		// Clearing the missions removes any score mission, yet the second fail is still counted
		// and its event value is 0.
		GamePlay.Instance.missionManager.missions.Clear();
		GamePlay.Instance.m_nMoveLeft = 0;
		Host.Frame(0f);
		Tap("Button (CloseMoves)");
		// Both fails of stage index 0 are counted, one before the restart and one after it.
		Assert.Equal((2, 0L), (MyInfo.Instance.GetStageFailCount(0), TapjoySystem.Instance.Events[^1].Value1));
	}

	[Fact]
	public void Every_fourth_ad_check_below_stage_51_shows_the_interstitial_then_hides_its_background()
	{
		GamePlay gp = StartMain(0);
		GameObject bg = F("Popup").transform.Find("PreShowAdsBg").gameObject;
		// Each BuyFail notice is dismissed through its purchase button, and each dismissal counts
		// an ad check. Only the fourth check turns on the pre-ad background, and one frame later
		// it is off again.
		for (int i = 1; i <= 4; i++)
		{
			gp.BuyFail("");
			UICamera.Notify(F("Button (Purchase)"), "OnClick", null);
			Assert.Equal(i == 4, bg.activeSelf);
			Host.Frame(0f);
			Assert.False(bg.activeSelf);
		}
	}

	[Fact]
	public void Grade_progress_bar_shows_score_over_the_top_grade()
	{
		GamePlay gp = StartMain(0);
		UISlider bar = F("Progress Bar").GetComponent<UISlider>();
		Assert.Equal(0f, bar.value);
		// 250 against this stage's top grade gives 0.25, which implies a top grade of 1000 if the
		// bar is linear.
		gp.UpdateGradeProgress(250);
		Assert.Equal(0.25f, bar.value);
	}

	[Fact]
	public void Tutorial_7_step_3_tap_shows_step_4_whose_tap_closes_it()
	{
		StartMain(0).ShowTuto7(3);
		Tap("Fx-Circle-3");
		Assert.Null(F("Fx-Circle-3"));
		Tap("Fx-Circle-4");
		Assert.Null(F("Fx-Circle-4"));
	}

	[Fact]
	public void Two_taps_on_step_3_in_one_frame_leave_one_step_4_with_one_close_handler()
	{
		StartMain(0).ShowTuto7(3);
		GameObject c3 = F("Fx-Circle-3");
		UICamera.Notify(c3, "OnClick", null);
		// Two clicks delivered before any frame runs must still leave one step-4 circle with one
		// onClick handler.
		UICamera.Notify(c3, "OnClick", null);
		Host.Frame(0f);
		Assert.Single(F("Fx-Circle-4").GetComponent<UIEventTrigger>().onClick);
		Tap("Fx-Circle-4");
		Assert.Null(F("Fx-Circle-4"));
	}

	[Fact]
	public void Item_1_effect_breaks_the_block_under_it_then_goes()
	{
		GamePlay gp = StartMain(10);
		GameObject boss = F("Boss1");
		// Item 1 at cell (1,1) places its effect at that cell's map position. The test then sends
		// the effect's BreakBlock and EndItem1 messages itself.
		gp.UseItem1(1, 1);
		GameObject fx = gp.m_Item1Effect;
		Assert.Equal(Map.Instance.GetPosition(1, 1), fx.transform.localPosition);
		fx.SendMessage("BreakBlock");
		fx.SendMessage("EndItem1");
		Host.Frame(0f);
		Square sq = Map.Instance.GetSquare(1, 1);
		// On stage index 10 the boss object and the effect are both gone, and the square stays a
		// block with no block objects.
		Assert.True(boss == null && fx == null && sq.type == SquareType.block && sq.blockObjects.Count == 0);
	}

	[Fact]
	public void Game_scene_takes_boss_lives_attack_turns_and_bonus_count_from_the_data()
	{
		GamePlay gp = StartMain(10);
		// All seven values come from stage index 10's data: boss lives 100, 120, 150 and 500,
		// attack turns 3, 4 and 5, and a bonus-turn count of 10.
		Assert.Equal((100, 120, 150, 500), (gp.m_nBoss1DataLife, gp.m_nBoss2Life, gp.m_nBoss3DataLife, gp.m_nBigBoss1Life));
		Assert.Equal((3, 4, 5, 10), (gp.m_nBoss1AttackTurn, gp.m_nBoss2AttackTurn, gp.m_nBoss3AttackTurn, gp.m_nBonusTurnMaxCnt));
	}
}
