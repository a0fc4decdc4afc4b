// Stand-in for the phone's native plug-in `Binding` and the services behind it (storage paths,
// licence check, point purchases, Play Games, web view, analytics, news, contact form, Xperia PLAY
// pad). None of those services exists on this machine: storage points at a local folder, the
// licence check always refuses, purchases answer unpaid, sign-in never succeeds, and the rest do
// nothing outside the game.
using System;
using System.IO;

public static class Binding
{
	// Setting: PLUGIN_STORAGE_DIR names the writable folder behind both paths (default: a folder in
	// the system's temporary directory). mem_path ends with a separator, because the game appends
	// file names to it.
	public static string sdcard_path;
	public static string mem_path;
	public static string package_name = "com.example.app";

	// Points bought in the store dialog that the game has not collected yet. Nothing here ever buys
	// any: the store answers as one where nothing was bought.
	static int user_point_add;

	public static void exe_plugin_init()
	{
		string root = Environment.GetEnvironmentVariable("PLUGIN_STORAGE_DIR");
		if (string.IsNullOrEmpty(root))
		{
			root = Path.Combine(Path.GetTempPath(), "rpg_storage");
		}
		mem_path = Path.Combine(root, "mem") + Path.DirectorySeparatorChar;
		sdcard_path = Path.Combine(root, "sdcard") + Path.DirectorySeparatorChar;
		Directory.CreateDirectory(mem_path);
		Directory.CreateDirectory(sdcard_path);
	}

	public static void exe_plugin_end()
	{
	}

	public static bool sdcard_read_chk()
	{
		return Directory.Exists(sdcard_path);
	}

	public static string ver_str_get()
	{
		return typeof(Binding).Assembly.GetName().Version.ToString(3);
	}

	public static string model_name_get()
	{
		return Environment.MachineName;
	}

	// The licence check never reports a genuine copy.
	public static int crack_chk()
	{
		return 1;
	}

	public static int xplay_chk()
	{
		return 0;
	}

	public static int xplay_key_chk()
	{
		return 0;
	}

	public static bool netWorkCheck()
	{
		return false;
	}

	public static int jump_web_page2(string url, string err_url)
	{
		return 0;
	}

	public static void otoiawase_req(string app_id)
	{
	}

	public static void news_req(int _x, int _y)
	{
	}

	public static void news_release()
	{
	}

	public static void priritec_plugin_reset()
	{
	}

	public static void priritec_plugin_init()
	{
	}

	public static void priritec_plugin_end()
	{
	}

	public static void priritec_point_max_set(int max)
	{
	}

	public static void priritec_point_buy()
	{
	}

	public static void priritec_point_chk()
	{
	}

	// -1 tells the game that the store dialog has closed; this one closes at once.
	public static int priritec_point_dialog()
	{
		return -1;
	}

	public static int user_priritec_point_add_get()
	{
		int point = user_point_add;
		user_point_add = 0;
		return point;
	}

	public static void user_priritec_point_update(int point)
	{
	}

	public static void analytics_create()
	{
	}

	public static void analytics_destroy()
	{
	}

	public static void analytics_send(string category, string action, string label, long value)
	{
	}

	// Play Games is not reachable: a sign-in attempt fails and the player stays signed out.
	public static bool gpg_stat_chk()
	{
		return false;
	}

	public static void gpg_sign_in()
	{
	}

	public static void gpg_sign_out()
	{
	}

	public static void gpg_achievement_set(string id, float percent)
	{
	}

	public static void gpg_achievement_show()
	{
	}

	public static void webViewReq(string url, int left, int top, int right, int bottom)
	{
	}

	public static void webViewExit()
	{
	}

	public static void webViewPageUp()
	{
	}

	public static void webViewPageDown()
	{
	}
}
