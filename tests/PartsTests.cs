/*
 * Tests standalone components built in code rather than loaded from a scene: the attack flight
 * curve, the Adler-32 checksum, the gold counter, the flower steps and the shield animations.
 * Scenes.Add receives a component type followed by pairs of field name and value, so each test
 * wires only the references that the component reads. Timed behaviour is driven by Host.Run, with
 * assertions placed on either side of each time threshold.
 */
using System.Text;
using ComponentAce.Compression.Libs.zlib;
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
	/// <summary>
	/// The start is a fresh transform at the origin and the finish is at (300, -120), with a score
	/// of 40. The separate target object is the one the flight moves.
	/// </summary>
	static (GameObject, GameObject, ItemObject) Fly(ItemType type, bool flowerA)
	{
		GameObject item = new GameObject("Item"), target = new GameObject("Target");
		ItemObject io = Scenes.Add<ItemObject>(item, "anim", item.AddComponent<Animation>());
		Transform finish = new GameObject("Finish").transform;
		finish.localPosition = new Vector3(300f, -120f, 0f);
		GameObject fly = new GameObject("Fly");
		Scenes.Add<AttactCurvetween>(fly, "startPosition", new GameObject("Start").transform, "finishPosition", finish, "_score", 40,
			"item", Scenes.Add<Item>(item, "type", type, "itemObject", io), "targetobj", target, "isflowerA", flowerA);
		return (fly, target, io);
	}

	/// <summary>
	/// Returns null while the ItemObject has no Score child.
	/// </summary>
	static string Score(ItemObject io) => io.transform.Find("Score")?.GetComponent<UILabel>().text;

	[Fact]
	public void Attack_flight_arcs_to_the_finish_then_the_item_plays_its_hit_and_shows_the_score()
	{
		(GameObject fly, GameObject target, ItemObject io) = Fly(ItemType.Normal, false);
		Host.Run(0.5f);
		Vector3 mid = target.transform.localPosition;
		// Halfway, at 0.5 s, the target lies between x 0 and x 300 and above the straight line
		// from the origin to (300, -120), whose y at a given x is -120/300·x = -0.4x. That puts
		// the path on an arc.
		Assert.True(mid.x > 0f && mid.x < 300f && mid.y > mid.x * -0.4f);
		Host.Run(0.6f);
		Vector3 end = target.transform.localPosition;
		// By 1.1 s the target sits on the finish, the flight object is gone, and the item plays
		// ItemUnicorn and shows 40.
		Assert.Equal((300f, -120f), (end.x, end.y));
		Assert.Equal(("ItemUnicorn", "40", true), (io.anim.clip, Score(io), fly == null));
	}

	[Fact]
	public void A_special_item_skips_the_hit_animation_and_a_flower_flight_lingers_until_1_5()
	{
		(GameObject fly, _, ItemObject io) = Fly(ItemType.Special, false);
		(GameObject flower, _, ItemObject fio) = Fly(ItemType.Normal, true);
		Host.Run(1.2f);
		// At 1.2 s the special item shows its score but has no hit clip, while the flower flight
		// still exists. By 1.6 s the flower flight is gone and its item has neither a clip nor a
		// score.
		Assert.Equal((null, "40", true, false), (io.anim.clip, Score(io), fly == null, flower == null));
		Host.Run(0.4f);
		Assert.Equal((null, null, true), (fio.anim.clip, Score(fio), flower == null));
	}

	[Fact]
	public void Adler32_matches_the_known_vector_continues_and_agrees_with_a_naive_sum_past_5552_bytes()
	{
		Adler32 a = new Adler32();
		byte[] w = Encoding.ASCII.GetBytes("Wikipedia"), big = new byte[20000];
		// Hashing Wikipedia in one call, or in two calls of 4 and then 5 bytes with the first
		// result as the seed, gives the same value. A null buffer returns 1 whatever the seed.
		Assert.Equal((0x11E60398L, 0x11E60398L, 1L), (a.adler32(1, w, 0, 9), a.adler32(a.adler32(1, w, 0, 4), w, 4, 5), a.adler32(7, null, 0, 0)));
		// Reference sum: s1 starts at 1, each byte is added mod 65521, and s2 accumulates s1. The
		// 20000 bytes span several 5552-byte blocks, so any deferred reduction inside adler32 is
		// exercised.
		long s1 = 1, s2 = 0;
		for (int i = 0; i < big.Length; i++)
		{
			big[i] = (byte)(255 - i % 7);
			s1 = (s1 + big[i]) % 65521;
			s2 = (s2 + s1) % 65521;
		}
		Assert.Equal(s2 << 16 | s1, a.adler32(1, big, 0, big.Length));
	}

	[Fact]
	public void Gold_counter_starts_at_zero_and_adds_and_subtracts()
	{
		// The counter starts each test at zero, and a negative amount subtracts: 70 - 25 = 45.
		Assert.Equal(0, GoldSystem.instance.Gold);
		GoldSystem.instance.AddGold(70);
		GoldSystem.instance.AddGold(-25);
		Assert.Equal(45, GoldSystem.instance.Gold);
	}

	[Fact]
	public void Flower_steps_one_two_three_and_the_back_step_hides_one_a_second_later()
	{
		GameObject one = new GameObject("One"), two = new GameObject("Two");
		Animation a1 = one.AddComponent<Animation>(), a2 = two.AddComponent<Animation>();
		Flower f = Scenes.Add<Flower>(new GameObject("Flower"), "OneStep", one, "TwoStep", two, "type", "FlowerA");
		f.OneStepFunc();
		Assert.True(one.activeSelf && !two.activeSelf);
		f.TwoStepFunc();
		f.ThreeStepFunc();
		Assert.True(!one.activeSelf && two.activeSelf && a2.clip == "FlowerA");
		// After stepping back to one, InitBackStep plays Flower_downgrade on One and hides One
		// somewhere between 0.9 s and 1.1 s.
		f.OneStepFunc();
		f.InitBackStep();
		Host.Run(0.9f);
		Assert.True(one.activeSelf && a1.clip == "Flower_downgrade");
		Host.Run(0.2f);
		Assert.False(one.activeSelf);
	}

	[Fact]
	public void Shield_attack_returns_to_default_after_1_8_s_and_a_brick_rotation_cancels_it()
	{
		GameObject d = new GameObject("D"), at = new GameObject("A"), b = new GameObject("B");
		ShieldClass s = Scenes.Add<ShieldClass>(new GameObject("Shield"), "defaultani", d, "attackani", at, "brickRoateAni", b);
		// The attack object stays on until between 1.7 s and 1.9 s, when default returns. A brick
		// rotation started 1 s into a second attack leaves only the brick object on a second
		// later, so the pending return to default does not happen.
		s.PlayAttackAni();
		Host.Run(1.7f);
		Assert.True(at.activeSelf && !d.activeSelf);
		Host.Run(0.2f);
		Assert.True(d.activeSelf && !at.activeSelf);
		s.PlayAttackAni();
		Host.Run(1f);
		s.PlayBrickRoate();
		Host.Run(1f);
		Assert.True(b.activeSelf && !d.activeSelf && !at.activeSelf);
	}
}
