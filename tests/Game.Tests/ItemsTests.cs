using Xunit;

/// <summary>Items, equipment and growth, through the game's own menu, equipment and experience code.</summary>
public class ItemsTests
{
	// Character 0 alone in the party, at level 1 with its stats from the level tables and nothing equipped.
	static gameSystem.GameLib Party(GameHarness h)
	{
		gameSystem.GameLib app = h.App;
		for (int i = 0; i < 6; i++)
		{
			app.scr_hensu[269 + i] = (short)(i == 0 ? 0 : -1);
		}
		foreach (int slot in new[] { 514, 522, 530, 466 })
		{
			app.scr_hensu[slot] = -1;
		}
		app.scr_hensu[738] = 0;
		app.player_max = 1;
		h.Call("lvup_dat_set", app, 0, 2);
		return app;
	}

	static int Hp(GameHarness h, gameSystem.GameLib app)
	{
		return (int)h.Call("sint_get2", app, app.scr_hensu, 394, 1115);
	}

	// The item list has chosen Heal Drop (item 0, two held) and the target list is open: with one
	// member, row 1 is that member. Confirming uses the item on it.
	static void UseHealDrop(GameHarness h, gameSystem.GameLib app)
	{
		app.scr_flg[660] = 2;
		app.have_item_list[0] = 0;
		app.itemIdx = 0;
		app.use_item_num = 0;
		app.mnuFlg = 128;
		app.item_use_mode = 1;
		app.selUse = 1;
		app.joyTrg = gameSystem._KEY_DIR_SELECT;
		h.Call("menu_ctrl", app);
	}

	[Fact]
	public void HealItemUsedFromTheFieldMenuRaisesHp()
	{
		using (GameHarness h = new GameHarness())
		{
			gameSystem.GameLib app = Party(h);
			h.Call("sint_set2", app, app.scr_hensu, 394, 1115, 1);
			UseHealDrop(h, app);
			Assert.True(Hp(h, app) > 1);
			Assert.Equal(1, app.scr_flg[660]);
		}
	}

	// A script that gives item number 0 gives the item its variable 302 names: that item is
	// counted, listed and named in the message.
	[Fact]
	public void AGiftOfTheItemInVariable302CountsListsAndNamesThatItem()
	{
		using (GameHarness h = new GameHarness())
		{
			gameSystem.GameLib app = Party(h);
			app.scr_hensu[302] = 5;
			app.item_chk_cnt = 1;
			h.Call("item_chk", app, 0, 1);
			Assert.Equal(1, app.scr_flg[665]);
			Assert.Equal(5, app.scr_hensu[1158 + app.scr_hensu[1157] - 1]);
			Assert.Equal(gameSystem.item_nam_tbl[5], app.code_put_work_str[0]);
		}
	}

	[Fact]
	public void HealItemOnAFullMemberIsKept()
	{
		using (GameHarness h = new GameHarness())
		{
			gameSystem.GameLib app = Party(h);
			int hp = Hp(h, app);
			UseHealDrop(h, app);
			Assert.Equal(hp, Hp(h, app));
			Assert.Equal(2, app.scr_flg[660]);
		}
	}

	[Fact]
	public void WeaponAndArmourRaiseAttackAndDefence()
	{
		using (GameHarness h = new GameHarness())
		{
			gameSystem.GameLib app = Party(h);
			int atk = (int)h.Call("get_equ_wep_atk", app, 0, 0);
			int def = (int)h.Call("chr_para_get", app, 0, 1);
			h.Call("item_soubi", app, 0, 50, 0, -1, 0);
			h.Call("item_soubi", app, 1, 130, 0, -1, 0);
			Assert.True((int)h.Call("get_equ_wep_atk", app, 0, 0) > atk);
			Assert.True((int)h.Call("chr_para_get", app, 0, 1) > def);
		}
	}

	[Fact]
	public void ExperienceLevelsACharacterUp()
	{
		using (GameHarness h = new GameHarness())
		{
			gameSystem.GameLib app = Party(h);
			int maxHp = (int)h.Call("chr_para_get", app, 0, 8);
			int need = (int)h.Call("sint_get", app, app.scr_hensu, 746);
			Assert.Equal(1, (int)h.Call("exp_dat_set", app, 0, need));
			// The battle result screen then raises the stored level and reloads the stats.
			app.scr_hensu[738]++;
			h.Call("lvup_dat_set", app, 0, 1);
			Assert.True((int)h.Call("chr_para_get", app, 0, 8) > maxHp);
			Assert.True(Hp(h, app) > maxHp);
		}
	}
}
