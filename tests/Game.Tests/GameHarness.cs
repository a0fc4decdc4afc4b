using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the host program does: the scene objects the code looks up, a camera carrying
/// gameSystem, then engine frames. Saves go to a fresh folder per harness. Private members of
/// gameSystem are reached by name.
/// </summary>
public sealed class GameHarness : IDisposable
{
	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	public readonly gameSystem Game;
	public readonly string Storage;

	public GameHarness()
	{
		PlayerLoop.Reset();
		ResetStatics();
		Storage = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PLUGIN_STORAGE_DIR", Storage);
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		new GameObject("Directional light").AddComponent<Light>();
		new GameObject("Particle2").AddComponent<ParticleScript2>();
		Game = cam.AddComponent<gameSystem>();
		Frames(1);
	}

	public gameSystem.GameLib App { get { return Game.gameLibWork; } }

	public void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			PlayerLoop.Step(1f / 30f);
		}
	}

	/// <summary>Runs frames until the condition holds; fails after max frames.</summary>
	public void Until(Func<bool> done, int max = 600)
	{
		for (int i = 0; i < max && !done(); i++)
		{
			Frames(1);
		}
		Assert.True(done(), "condition not reached in " + max + " frames; phase " + App.gamPha);
	}

	public void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Frames(2);
		Input.SetKey(key, false);
		Frames(1);
	}

	/// <summary>Touches X, Y in pixels from the top-left of the 960 x 640 screen.</summary>
	public void Tap(float x, float y)
	{
		Vector2 pos = new Vector2(x, Camera.ScreenHeight - y);
		Input.SetTouches(new Touch { fingerId = 0, position = pos, phase = TouchPhase.Began });
		Frames(2);
		Input.SetTouches(new Touch { fingerId = 0, position = pos, phase = TouchPhase.Ended });
		Frames(1);
	}

	public T Get<T>(string name)
	{
		FieldInfo f = typeof(gameSystem).GetField(name, All);
		return (T)f.GetValue(f.IsStatic ? null : Game);
	}

	public void Set(string name, object value)
	{
		FieldInfo f = typeof(gameSystem).GetField(name, All);
		f.SetValue(f.IsStatic ? null : Game, value);
	}

	/// <summary>Calls a gameSystem method by name; the argument count picks the overload.</summary>
	public object Call(string name, params object[] args)
	{
		foreach (MethodInfo m in typeof(gameSystem).GetMethods(All))
		{
			if (m.Name == name && m.GetParameters().Length == args.Length)
			{
				try
				{
					return m.Invoke(m.IsStatic ? null : Game, args);
				}
				catch (TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
		throw new MissingMethodException("gameSystem", name);
	}

	// Runs gameSystem's static initializers again, so each game starts as a new process would.
	static void ResetStatics()
	{
		foreach (Type t in new[] { typeof(gameSystem) }.Concat(typeof(gameSystem).GetNestedTypes(All)))
		{
			if (t.TypeInitializer != null && !t.ContainsGenericParameters)
			{
				DynamicMethod init = new DynamicMethod("reset", null, null, t.Module, true);
				ILGenerator il = init.GetILGenerator();
				il.Emit(OpCodes.Call, t.TypeInitializer);
				il.Emit(OpCodes.Ret);
				init.Invoke(null, null);
			}
		}
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		if (Directory.Exists(Storage))
		{
			Directory.Delete(Storage, true);
		}
	}
}
