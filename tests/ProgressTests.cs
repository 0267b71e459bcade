/*
 * Checks MyInfo's saved progress and rule tables: what survives Host.Reset, star bands, lock
 * groups, mission counting with the bonus turn, random skill ranges, pet names by language, the
 * max row and column tables, and the loading cut. Me is shorthand for the MyInfo singleton. Tests
 * that read GamePlay state start the game with StartMain first.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
	static MyInfo Me => MyInfo.Instance;

	[Fact]
	public void Progress_is_kept_across_a_restart_and_item_counts_never_drop_below_zero()
	{
		// Jewels add up to 120 + 30 = 150. Item 4 gets 5 and loses 2, leaving 3. Item 2 gets 3 and
		// loses 5, and is kept at 0 rather than -2.
		Me.UpdateJewel(120);
		Me.UpdateJewel(30);
		Me.UpdateAddItemCount(2, 3);
		Me.UpdateAddItemCount(4, 5);
		Me.UpdateSubItemCount(4, 2);
		Me.UpdateSubItemCount(2, 5);
		Me.SaveStage = 42;
		Me.SaveClearCnt(7, 3);
		Me.SetStageScore(7, 9000);
		Me.SetStageFailCount(7, 2);
		Me.SetSaveUnLock(5, 1);
		Me.SetClickObjCash(9, 1);
		Me.SaveTuto3 = 1;
		Me.SaveLanguage = 3;
		Me.IsOnPrivacy = 1;
		Host.Reset();
		Assert.Equal(150, Me.SaveJewel);
		Assert.Equal(0, Me.GetItemCount(2));
		Assert.Equal(3, Me.GetItemCount(4));
		Assert.Equal(42, Me.SaveStage);
		Assert.Equal(3, Me.GetClearCnt(7));
		Assert.Equal(9000, Me.GetStageScore(7));
		Assert.Equal(2, Me.GetStageFailCount(7));
		Assert.Equal(1, Me.GetSaveUnLock(5));
		Assert.Equal(1, Me.GetClickObjCash(9));
		Assert.Equal(1, Me.SaveTuto3);
		Assert.Equal(3, Me.SaveLanguage);
		Assert.Equal(1, Me.IsOnPrivacy);
	}

	[Fact]
	public void Stars_come_from_the_grade_bands()
	{
		int[] scores = { 99, 100, 199, 200, 299, 300, 5000 };
		// With bands of 100, 200 and 300, a score below the first band gives 0 stars and each band
		// reached adds one, up to 3: 199 gives 1, while 300 and 5000 give 3.
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 3, 3 }, scores.Select(s => Me.GetClearNum(100, 200, 300, s)));
	}

	[Fact]
	public void Lock_groups_stages_1001_to_1012_in_fours()
	{
		int[] stages = { 1000, 1001, 1004, 1005, 1008, 1009, 1012, 1013 };
		// Stages 1001 to 1004 give 1, 1005 to 1008 give 2, and 1009 to 1012 give 3. Stages 1000
		// and 1013 fall outside and give 0.
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 3, 3, 0 }, stages.Select(s => { Me.SaveStage = s; return Me.IsLockStage(); }));
	}

	[Fact]
	public void Missions_count_by_type_code_and_every_event_also_feeds_the_bonus_turn()
	{
		GamePlay game = StartMain(0);
		// Codes 1, 501 and 7 are counted, while 999 reads 0. The four counted events sum to 4, yet
		// the bonus counter reaches 5, so the uncounted event feeds it too.
		Me.CheckMission(1);
		Me.CheckMission(501);
		Me.CheckMission(7);
		Me.CheckMission(7);
		Me.CheckMission(999);
		Assert.Equal(new[] { 1, 1, 2, 0 }, new[] { 1, 501, 7, 999 }.Select(Me.GetCheckMission));
		Assert.Equal(4, Me.m_nMissionCnt.Sum());
		Assert.Equal(5, game.m_nBonusTurnCnt);
		// Four more events bring the counter to 9 without drawing a skill. The tenth resets it to
		// 0 and draws a skill from 1 to 6.
		for (int i = 0; i < 4; i++) Me.CheckMission(2);
		Assert.Equal(0, game.m_nBonusTurnSkill);
		Me.CheckMission(3);
		Assert.Equal(0, game.m_nBonusTurnCnt);
		Assert.InRange(game.m_nBonusTurnSkill, 1, 6);
	}

	[Fact]
	public void Bonus_turn_skills_are_drawn_from_1_to_6_and_4_to_6()
	{
		// 3000 draws make it all but certain that every value in each range appears. The sorted
		// distinct values must be exactly 1 to 6 and 4 to 6.
		var one = Enumerable.Range(0, 3000).Select(i => Me.GetBonusTurnSkill()).Distinct().OrderBy(x => x);
		var two = Enumerable.Range(0, 3000).Select(i => Me.GetBonusTurnSkill2()).Distinct().OrderBy(x => x);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, one);
		Assert.Equal(new[] { 4, 5, 6 }, two);
	}

	[Fact]
	public void Pet_name_follows_the_language_and_unknown_languages_use_Japanese()
	{
		foreach (Type t in new[] { typeof(PetNameKor), typeof(PetNameEng), typeof(PetNameCH), typeof(PetNameJP) })
			((PetName)new GameObject(t.Name).AddComponent(t)).m_strPetName = new[] { "a", t.Name };
		Assert.Equal(new[] { "PetNameKor", "PetNameEng", "PetNameCH", "PetNameJP", "PetNameJP" },
			new[] { 0, 1, 2, 3, 7 }.Select(l => { Me.SaveLanguage = l; return Me.GetPetName(1); }));
	}

	[Fact]
	public void Max_row_and_column_tables_hold_8_columns_and_9_rows()
	{
		// The row tables accept indexes 0 to 7 and the column table accepts 0 to 8. One past
		// either end throws IndexOutOfRangeException.
		Me.SetMaxRow(7, 5);
		Me.SetMaxRow2(7, 6);
		Me.SetMaxCol(8, 4);
		Assert.Equal(new[] { 5, 6, 4 }, new[] { Me.GetMaxRow(7), Me.GetMaxRow2(7), Me.GetMaxCol(8) });
		Assert.Throws<IndexOutOfRangeException>(() => Me.SetMaxRow(8, 1));
		Assert.Throws<IndexOutOfRangeException>(() => Me.GetMaxCol(9));
	}

	/// <summary>
	/// Resources.FindObjectsOfTypeAll also returns inactive objects, so this count includes clones
	/// that GameObject.Find would miss.
	/// </summary>
	static int Cuts => Resources.FindObjectsOfTypeAll(typeof(GameObject)).Count(o => o.name == "LoadingCut(Clone)");

	[Fact]
	public void Only_one_loading_cut_shows_at_a_time()
	{
		// A second Show while one cut is open adds nothing. After Close and one frame the clone is
		// gone, and the next Show creates a new one.
		Me.ShowLoadingCut();
		Me.ShowLoadingCut();
		Assert.Equal(1, Cuts);
		Assert.Equal(new Vector3(0.002f, 0.002f, 1), GameObject.Find("LoadingCut(Clone)").transform.localScale);
		Me.CloseLoadingCut();
		Host.Frame(0f);
		Assert.Equal(0, Cuts);
		Me.ShowLoadingCut();
		Assert.Equal(1, Cuts);
	}
}
