// Stand-in for the Unity engine, written for this project's scripts: sound as state only (nothing is heard).
// An AudioSource plays in frame time: PlayerLoop.Step advances its time by deltaTime * pitch; without loop it
// stops when time reaches the clip's length.

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal AudioClip(float length) { this.length = length; }

		/// <summary>Seconds.</summary>
		public float length { get; private set; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public float time { get; set; }

		public void Play()
		{
			time = 0f;
			isPlaying = clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}

		public void Pause() { isPlaying = false; }

		internal void Advance(float dt)
		{
			if (!isPlaying) return;
			float length = clip != null ? clip.length : 0f;
			time += dt * pitch;
			if (time < length) return;
			if (!loop) Stop();
			else if (length > 0f) time %= length;
		}
	}

	public sealed class AudioListener : Behaviour
	{
	}
}
