using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Battles from the first command to their end, and the damage, turn order and target rules the
/// battle loop rests on.
/// </summary>
public class BattleTests
{
	// A new game's party meets encounter group grp the way a field encounter starts a battle
	// (phase 32), and the battle runs until the first command is asked for; setup changes the game
	// before the battle.
	static GameHarness Battle(int grp, int hp = 0, Action<gameSystem.GameLib> setup = null)
	{
		GameHarness h = new GameHarness();
		gameSystem.GameLib app = h.App;
		// What the logo, a new game and a map load do before a field encounter.
		h.Call("btl_chr_material_load");
		h.Call("game_data_init", app);
		setup?.Invoke(app);
		h.Call("btl_wait_jyoken_reset", app);
		for (int i = 0; i < 6; i++)
		{
			int c = app.scr_hensu[269 + i];
			if (c >= 0 && hp > 0)
			{
				h.Call("sint_set2", app, app.scr_hensu, 394 + c, 1115 + c, hp);
			}
		}
		app.scr_hensu[317] = (short)grp;
		app.scr_btl_field = 0;
		app.gamPha = 32;
		h.Until(() => app.gamPha == 34 && app.btl_pha == 2, 3000);
		return h;
	}

	static void TouchUntil(GameHarness h, int x, int y, Func<bool> done)
	{
		for (int i = 0; i < 12 && !done(); i++)
		{
			h.Tap(x, y);
			h.Frames(8);
		}
		Assert.True(done(), "phase " + h.App.gamPha + "/" + h.App.btl_pha);
	}

	// The command drum is at the right edge; its middle row is the command the cursor is on.
	const int CmdX = 764, CmdY = 497, TagX = 689;

	// Attacks the first enemy listed whenever a command is asked for, taps through the result,
	// and returns the phases seen until the battle is over.
	internal static string Fight(GameHarness h)
	{
		gameSystem.GameLib app = h.App;
		string seen = "";
		for (int f = 0; f < 4000 && app.gamPha != 71 && app.gamPha != 39; f++)
		{
			if (app.gamPha == 34 && app.btl_pha == 2)
			{
				TouchUntil(h, CmdX, CmdY, () => app.btl_pha != 2);
			}
			else if (app.gamPha == 34 && app.btl_pha == 7)
			{
				TouchUntil(h, TagX, CmdY, () => app.btl_pha != 7);
			}
			else if (app.gamPha == 34 && app.btl_pha == 19)
			{
				h.Tap(480, 320);
			}
			else
			{
				h.Frames(1);
			}
			if (!seen.EndsWith("," + app.gamPha))
			{
				seen += "," + app.gamPha;
			}
		}
		return seen;
	}

	static int Exp(GameHarness h, int c)
	{
		return (int)h.Call("sint_get", h.App, h.App.scr_hensu, 808 + c * 2);
	}

	[Fact]
	public void AttackingWinsTheBattleAndGivesExperience()
	{
		using (GameHarness h = Battle(60))
		{
			gameSystem.GameLib app = h.App;
			int c = app.scr_hensu[269];
			int before = Exp(h, c);
			string seen = Fight(h);
			Assert.Contains(",47", seen);
			Assert.True(app.btl_get_exp > 0);
			Assert.Equal(before + app.btl_get_exp + app.btl_get_exp_bonus, Exp(h, c));
			// The field takes the win as it takes a loss or an escape: out of battle.
			Assert.False(app.battle_flg);
		}
	}

	// The boss of the scenario against the party it gives, Dion and Chiffon, on "normal".
	static GameHarness Boss()
	{
		return Battle(61, 0, app =>
		{
			app.scr_hensu[270] = 1;
			app.scr_flg[140] = 1;
		});
	}

	[Fact]
	public void TheBossFallsToAutoBattle()
	{
		using (GameHarness h = Boss())
		{
			gameSystem.GameLib app = h.App;
			// Down turns the drum a command at a time, round from attack (3) to auto (6).
			for (int i = 0; i < 7 && app.itemIdx != 6; i++)
			{
				h.Press(KeyCode.DownArrow);
				h.Frames(8);
			}
			Assert.Equal(6, app.itemIdx);
			TouchUntil(h, CmdX, CmdY, () => app.btl_auto_flg);
			h.Until(() => app.gamPha == 34 && app.btl_pha == 19, 6000);
			Assert.False(app.zenmetu_flg);
		}
	}

	[Fact]
	public void TheItemAndSkillListsShowTheReturnKeyWhichLeadsBackToTheCommands()
	{
		using (GameHarness h = Boss())
		{
			gameSystem.GameLib app = h.App;
			// The rows over and under attack are items and skills. The back key only returns while
			// the return key is shown; otherwise it asks to quit the game.
			foreach (int row in new int[] { -60, 60 })
			{
				TouchUntil(h, CmdX, CmdY + row, () => app.btl_pha == (row < 0 ? 9 : 8));
				h.Frames(1);
				Assert.Equal(3, app.sftKeyNum);
				h.Press(KeyCode.Escape);
				Assert.Equal(0, app.game_end_flg);
				Assert.Equal(2, app.btl_pha);
				h.Frames(1);
				Assert.Equal(0, app.sftKeyNum);
			}
		}
	}

	[Fact]
	public void APartyAtOneHpLosesToTheBossAndTheGameIsOver()
	{
		using (GameHarness h = Battle(61, 1))
		{
			string seen = Fight(h);
			Assert.Contains(",38", seen);
			Assert.True(h.App.zenmetu_flg);
			Assert.DoesNotContain(",47", seen);
		}
	}

	[Fact]
	public void TheSkillCommandCastsTheFirstSkillAndPaysItsEp()
	{
		using (GameHarness h = Battle(60))
		{
			gameSystem.GameLib app = h.App;
			int a = app.btl_act_que_tbl[0];
			int sp = app.btl_chr_sp[a];
			// The row under the middle one is the skill command; touching it picks it.
			TouchUntil(h, CmdX, CmdY + 60, () => app.btl_pha == 8);
			// The first skill of the list.
			TouchUntil(h, 265, 143, () => app.btl_pha == 6 || app.btl_pha == 7);
			int skill = app.skillIdxSta;
			TouchUntil(h, TagX, CmdY, () => app.btl_pha != 6 && app.btl_pha != 7);
			h.Until(() => app.btl_pha == 32, 60);
			string name = gameSystem.japan ? gameSystem.skill_name_tbl[skill] : gameSystem.e_skill_name_tbl[skill];
			Assert.Contains(name, app.btl_msg_log_tbl);
			short[][] skills = h.Get<short[][]>("skill_data_tbl");
			Assert.Equal(sp - skills[skill][0], app.btl_chr_sp[a]);
		}
	}

	// Mastery is read per skill: the bit of one skill says nothing of another.
	[Fact]
	public void MasteryOfOneSkillIsNotMasteryOfAnother()
	{
		using (GameHarness h = new GameHarness())
		{
			gameSystem.GameLib app = h.App;
			h.Call("sint_bit_set", app, app.scr_hensu, 602, gameSystem.KEY_DIR_3, 3 + 1, 1);
			Assert.Equal(1, (int)h.Call("cha_skill_master_chk", app, 0, 3));
			Assert.Equal(0, (int)h.Call("cha_skill_master_chk", app, 0, 5));
		}
	}

	[Fact]
	public void FleeingEndsTheBattleWithoutRewards()
	{
		using (GameHarness h = Battle(60))
		{
			gameSystem.GameLib app = h.App;
			// Up turns the drum back one command at a time, from attack (3) to flee (0).
			for (int i = 0; i < 3; i++)
			{
				h.Press(KeyCode.UpArrow);
				h.Frames(8);
			}
			Assert.Equal(0, app.itemIdx);
			TouchUntil(h, CmdX, CmdY, () => app.btl_pha == 49);
			// The Leave button of the question.
			TouchUntil(h, 670, 340, () => app.btl_pha != 49);
			h.Until(() => app.gamPha != 34, 300);
			Assert.Equal(0, app.btl_get_exp);
		}
	}

	// The result screen puts a lone member on the first place, also when an enemy acted last, as
	// when it falls to its own counter.
	[Fact]
	public void ALoneMemberStandsOnTheResultScreenAfterAnEnemyActedLast()
	{
		using (GameHarness h = Battle(60))
		{
			gameSystem.GameLib app = h.App;
			Assert.Equal(1, app.btl_ply_max);
			app.btl_act_que_tbl[0] = 1;
			h.Call("result_chr_pos_set", app);
			float[,] pos = h.Get<float[,]>("btl_result_pos_tbl");
			Vector3 at = h.Get<GameObject[]>("cobj_data_obj")[app.scr_hensu[269]].transform.position;
			Assert.Equal(new Vector3(pos[0, 0], pos[0, 1], pos[0, 2]), at);
		}
	}

	[Fact]
	public void DamageIsStrengthSquaredOverDefenceWithinATenthAndLessFromTheBackRow()
	{
		using (GameHarness h = Battle(60))
		{
			gameSystem.GameLib app = h.App;
			int a = 0, t = app.btl_ply_max;
			app.btl_com_dat = 1;
			app.skillIdxSta = 0;
			app.btl_chr_str[a] = 40;
			app.btl_chr_atk2[a] = 0;
			app.btl_chr_def[t] = 20;
			app.btl_chr_def2[t] = 0;
			app.btl_chr_pos[a] = 0;
			app.btl_chr_pos[t] = 0;
			app.btl_chr_flg2[a] &= ~0x40000000;
			app.other_flg = 0;
			for (int i = 0; i < 20; i++)
			{
				int d = (int)h.Call("btl_damage_get", app, a, t, 0);
				Assert.InRange(d, 72, 88);
			}
			app.btl_chr_pos[a] = 2;
			for (int i = 0; i < 20; i++)
			{
				Assert.InRange((int)h.Call("btl_damage_get", app, a, t, 0), 54, 66);
			}
		}
	}

	[Fact]
	public void TheFastestActsFirstAndAfterActingGoesBehindTheOthers()
	{
		using (GameHarness h = Battle(60))
		{
			gameSystem.GameLib app = h.App;
			for (int i = 0; i < app.btl_chr_max; i++)
			{
				app.btl_chr_agl[i] = (short)(10 + i);
				app.btl_act_que_time_cnt[i] = 0;
			}
			h.Call("btl_que_tbl_set", app, 0);
			int fastest = app.btl_chr_max - 1;
			Assert.Equal(fastest, app.btl_act_que_tbl[0]);
			for (int i = 1; i < app.btl_chr_max; i++)
			{
				Assert.True(app.btl_chr_agl[app.btl_act_que_tbl[i - 1]] >= app.btl_chr_agl[app.btl_act_que_tbl[i]]);
			}
			app.now_turn_chr = (short)fastest;
			h.Call("btl_turn_next", app);
			Assert.NotEqual(fastest, app.btl_act_que_tbl[0]);
			Assert.Equal(fastest, app.btl_act_que_tbl[app.btl_chr_max - app.btl_chr_death - 1]);
		}
	}

	[Fact]
	public void AnEnemyThinkingOfTheWeakestAttacksTheMostHurtMember()
	{
		using (GameHarness h = Battle(60))
		{
			gameSystem.GameLib app = h.App;
			int e = app.btl_ply_max, hurt = app.btl_ply_max - 1;
			app.btl_mst_thk[0] = 0;
			app.btl_mst_tag_thk[0] = 1;
			app.tag_lock_idx[0] = -1;
			app.btl_chr_hp_write[hurt] = app.btl_chr_hp_max[hurt] / 2;
			app.btl_act_que_tbl[0] = (short)e;
			h.Call("btl_turn_start", app);
			Assert.Equal(4, app.btl_pha);
			Assert.Equal(1, app.btl_com_dat);
			Assert.Equal(hurt, app.Attack_Target);
		}
	}

	[Fact]
	public void NormalAttacksReachTheBackRowOnlyWhenNoEnemyStandsInFront()
	{
		using (GameHarness h = Battle(60))
		{
			gameSystem.GameLib app = h.App;
			int front = app.btl_ply_max, back = app.btl_ply_max + 1;
			app.btl_chr_pos[front] = 0;
			app.btl_chr_pos[back] = 2;
			app.btl_chr_size[back] = 0;
			app.forward_cnt = 1;
			app.btl_com_dat = 1;
			Assert.Equal(0, (int)h.Call("btl_atk_chk", app, back));
			Assert.Equal(front, (short)h.Call("nor_atk_tag_set", app, (short)0, (short)back));
			app.btl_chr_hp[front] = 0;
			app.forward_cnt = 0;
			Assert.Equal(back, (short)h.Call("nor_atk_tag_set", app, (short)0, (short)back));
			Assert.Equal(back, app.btl_tag_set_tbl[0]);
		}
	}
}
