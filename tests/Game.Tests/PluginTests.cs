using System.IO;
using System.Reflection;
using Xunit;

/// <summary>
/// What the game does with the phone's services through the plug-in stand-in: point purchases and
/// Play Games sign-in.
/// </summary>
public class PluginTests
{
	// Tests alone may make the store stand-in answer as if points were bought.
	static void Buy(int points)
	{
		typeof(Binding).GetField("user_point_add", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, points);
	}

	// A point purchase opens the store dialog, which closes with nothing bought: the balance stays.
	// When points were bought, they are added to the balance and saved in record 6.
	[Fact]
	public void PointPurchaseAddsOnlyWhatTheStoreSold()
	{
		using (GameHarness h = new GameHarness())
		{
			h.Until(() => h.App.gamPha == 79, 300);
			h.Set("kakin_req_flg", 6);
			h.Frames(3);
			Assert.Equal(0, h.Get<int>("kakin_req_flg"));
			Assert.Equal(0, (int)h.Call("sint_get", h.App, h.App.kakin_hensu, 0));

			Buy(500);
			h.Set("kakin_req_flg", 6);
			h.Frames(3);
			Assert.Equal(500, (int)h.Call("sint_get", h.App, h.App.kakin_hensu, 0));
			Assert.True(File.Exists(h.Get<string>("mem_path") + "savedata6"));
		}
	}

	// Signing in never succeeds, so an achievement is not reported.
	[Fact]
	public void SignInFailsAndAchievementsAreNotReported()
	{
		using (GameHarness h = new GameHarness())
		{
			h.Call("gc_SignIn");
			h.Call("gc_reportAchievement", 100f, "achievement_00");
			Assert.False((bool)h.Call("gc_isGameCenterAvailable"));
			Assert.Equal(0, h.Get<int>("gc_authenticateLocalPlayer_result"));
		}
	}
}
