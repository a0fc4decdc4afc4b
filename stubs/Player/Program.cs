// Host example: plays the engine player's part for the game's scripts. It builds the scene objects the
// code looks up, runs frames, and reads typed commands from standard input:
//   <KeyCode name>   press and release a key (Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, ...)
//   tap X Y          touch the screen at X, Y (pixels from the top-left of the 960 x 640 screen)
//   wait N           run N frames
//   pause, resume    the phone pauses the app (OnApplicationPause(true)) or brings it back (false); while
//                    paused no frames run: wait N lets N frames' time pass, keys and taps do nothing
// After each command it prints the game phase (app.gamPha) and the text the last frame drew, line by line.
// Unless UNITY_WWW_BASE names a server, it serves the game's download files itself (DownloadServer.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Program
{
	const float FrameTime = 1f / 30f;
	static gameSystem game;
	static bool paused;

	static void Main()
	{
		// Without a server named in UNITY_WWW_BASE, the download files shipped with the game are served here.
		DownloadServer server = null;
		if (string.IsNullOrEmpty(WWW.BaseOverride))
		{
			server = new DownloadServer(System.IO.Path.Combine(Resources.Folder, "download"));
			WWW.BaseOverride = server.Address;
		}
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		GameObject light = new GameObject("Directional light");
		light.AddComponent<Light>();
		GameObject particle = new GameObject("Particle2");
		particle.AddComponent<ParticleScript2>();
		game = cam.AddComponent<gameSystem>();

		Run(1);
		Print();
		string line;
		while (!Application.isQuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
			{
				continue;
			}
			if (w[0] == "wait" && w.Length == 2)
			{
				Run(int.Parse(w[1]));
			}
			else if (w[0] == "tap" && w.Length == 3)
			{
				Vector2 pos = new Vector2(float.Parse(w[1]), Camera.ScreenHeight - float.Parse(w[2]));
				Input.SetTouches(new Touch { fingerId = 0, position = pos, phase = TouchPhase.Began });
				Run(2);
				Input.SetTouches(new Touch { fingerId = 0, position = pos, phase = TouchPhase.Ended });
				Run(1);
			}
			else if (w[0] == "pause" || w[0] == "resume")
			{
				paused = w[0] == "pause";
				PlayerLoop.Pause(paused);
			}
			else if (Enum.TryParse(w[0], true, out KeyCode key))
			{
				Input.SetKey(key, true);
				Run(2);
				Input.SetKey(key, false);
				Run(1);
			}
			else
			{
				Console.WriteLine("? commands: <KeyCode name> | tap X Y | wait N | pause | resume");
				continue;
			}
			Print();
		}
		server?.Dispose();
	}

	// Frames run at the game's rate in real time, so downloads and clocks keep pace with them; a paused
	// app runs none, but the time passes.
	static void Run(int frames)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		for (int i = 0; i < frames && !Application.isQuitRequested; i++)
		{
			if (!paused)
			{
				PlayerLoop.Step(FrameTime);
			}
			int ahead = (int)((i + 1) * FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0)
			{
				System.Threading.Thread.Sleep(ahead);
			}
		}
	}

	// Reads the glyph quads of the layers drawn in the last frame and sorts them into lines. Outlined
	// text is drawn five times, one pixel apart, so near copies of a glyph count once.
	static void Print()
	{
		Console.WriteLine("phase " + game.gameLibWork.gamPha);
		Font[] fonts = { Resources.Load("font/ume-tgc5_0") as Font, Resources.Load("font/ume-tgc5_1") as Font };
		List<(float x, float y, char c)> glyphs = new List<(float, float, char)>();
		for (int layer = 1; layer < 6; layer++)
		{
			GameObject mesh = GameObject.Find("mesh " + layer);
			if (mesh == null)
			{
				continue;
			}
			Mesh msh = mesh.GetComponent<MeshFilter>().mesh;
			Material[] mats = mesh.GetComponent<MeshRenderer>().materials;
			for (int sub = 0; sub < msh.subMeshCount && sub < mats.Length; sub++)
			{
				Font font = fonts.FirstOrDefault(f => f != null && mats[sub].mainTexture == f.material.mainTexture);
				if (font == null)
				{
					continue;
				}
				int[] tri = msh.GetTriangles(sub);
				for (int t = 0; t + 5 < tri.Length; t += 6)
				{
					int[] q = tri.Skip(t).Take(6).Distinct().ToArray();
					Vector2 a = msh.uv[q.OrderBy(v => msh.uv[v].x + msh.uv[v].y).First()];
					Vector2 b = msh.uv[q.OrderBy(v => msh.uv[v].x + msh.uv[v].y).Last()];
					if (!font.TryGetCharacter(new Rect(a.x, a.y, b.x - a.x, b.y - a.y), out char c))
					{
						continue;
					}
					float x = q.Min(v => msh.vertices[v].x), y = q.Min(v => msh.vertices[v].y);
					if (!glyphs.Any(g => g.c == c && Math.Abs(g.x - x) <= 4 && Math.Abs(g.y - y) <= 4))
					{
						glyphs.Add((x, y, c));
					}
				}
			}
		}
		foreach (var row in glyphs.GroupBy(g => (int)Math.Round(g.y / 8)).OrderBy(r => r.Key))
		{
			Console.WriteLine("  " + new string(row.OrderBy(g => g.x).Select(g => g.c).ToArray()));
		}
	}
}
