// Stand-in for the Unity engine, written for this project's scripts: assets from a folder (Resources) and from zip files (AssetBundle).
//
// Host-facing API:
//   Resources.Folder  the folder Resources.Load reads. Default: the environment variable UNITY_RESOURCES_DIR
//                     when set, else <AppContext.BaseDirectory>/Resources. Setting it empties the cache.
// Resources.Load("a/b") takes the file a/b.<ext> in that folder (the file name matches without regard to
// case) and the extension decides what it becomes:
//   .png           Texture2D with the width and height of the PNG header (pixels are not decoded)
//   .font          Font (text format described in Font.cs)
//   .mat           Material whose shader source is the file's text
//   .wav           AudioClip whose length comes from the WAV header; .ogg/.mp3: AudioClip of length 0
//   .prefab        a blank GameObject template named after the file (not in the scene; Instantiate copies it)
//   .fbx           a model template (the file may be empty): a GameObject with an Animation whose clip is
//                  "Take 001" and a MeshRenderer carrying one Material that has _Color and _MainTex
//   anything else  TextAsset with the file's bytes and text
// Nothing found gives null. Results are cached per path until destroyed.
// AssetBundle.CreateFromFile(path) opens a zip archive (null when missing or not a zip); Load(name) takes the
// entry whose file name without extension (or whole path without extension) equals name, ignoring case,
// and converts it by extension as above.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static string folder;
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] order = { ".png", ".font", ".mat", ".wav", ".ogg", ".mp3", ".prefab", ".fbx", ".bytes", ".txt" };

		public static string Folder
		{
			get
			{
				if (folder != null) return folder;
				string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_DIR");
				return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "Resources") : env;
			}
			set
			{
				folder = value;
				cache.Clear();
			}
		}

		public static Object Load(string path)
		{
			Object asset;
			if (cache.TryGetValue(path, out asset) && asset != null) return asset;
			string dir = Path.Combine(Folder, Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			string best = null;
			int bestRank = int.MaxValue;
			EnumerationOptions opt = new EnumerationOptions { MatchCasing = MatchCasing.CaseInsensitive };
			foreach (string file in Directory.GetFiles(dir, name + ".*", opt))
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (ext == ".meta" || !string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)) continue;
				int rank = Array.IndexOf(order, ext);
				if (rank < 0) rank = order.Length;
				if (rank < bestRank)
				{
					best = file;
					bestRank = rank;
				}
			}
			if (best == null) return null;
			asset = Convert(Path.GetFileNameWithoutExtension(best), Path.GetExtension(best), File.ReadAllBytes(best));
			cache[path] = asset;
			return asset;
		}

		/// <summary>Sink: assets are ordinary objects collected by the runtime.</summary>
		public static void UnloadUnusedAssets() { }

		/// <summary>Sink: the asset stays usable, as the scripts expect of an asset still referenced.</summary>
		public static void UnloadAsset(Object assetToUnload) { }

		internal static Object Convert(string name, string ext, byte[] data)
		{
			Object asset;
			switch (ext.ToLowerInvariant())
			{
				case ".png":
					int w, h;
					Texture2D.PngSize(data, out w, out h);
					asset = new Texture2D(w, h, TextureFormat.ARGB32, false);
					break;
				case ".font":
					asset = new Font(Encoding.UTF8.GetString(data));
					break;
				case ".mat":
					asset = new Material(Encoding.UTF8.GetString(data));
					break;
				case ".wav":
					asset = new AudioClip(WavLength(data));
					break;
				case ".ogg":
				case ".mp3":
					asset = new AudioClip(0f);
					break;
				case ".prefab":
					asset = new GameObject(name, false);
					break;
				case ".fbx":
					GameObject model = new GameObject(name, false);
					model.AddComponent<Animation>().clip = new AnimationClip { name = "Take 001" };
					model.AddComponent<MeshRenderer>().SetSharedMaterials(
						new Material("Properties { _Color (\"Main Color\", Color) = (1,1,1,1) _MainTex (\"Base (RGB)\", 2D) = \"white\" {} }") { name = name });
					asset = model;
					break;
				default:
					asset = new TextAsset(data);
					break;
			}
			asset.name = name;
			return asset;
		}

		/// <summary>Seconds of sound in a RIFF/WAVE file: data size over the byte rate; 0 if unreadable.</summary>
		static float WavLength(byte[] d)
		{
			if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF" || Encoding.ASCII.GetString(d, 8, 4) != "WAVE") return 0f;
			int byteRate = 0;
			for (int p = 12; p + 8 <= d.Length;)
			{
				string id = Encoding.ASCII.GetString(d, p, 4);
				int size = BitConverter.ToInt32(d, p + 4);
				if (id == "fmt " && size >= 12 && p + 20 <= d.Length) byteRate = BitConverter.ToInt32(d, p + 16);
				if (id == "data") return byteRate > 0 ? (float)Math.Min(size, d.Length - p - 8) / byteRate : 0f;
				if (size < 0) break;
				p += 8 + size + (size & 1);
			}
			return 0f;
		}
	}

	public sealed class TextAsset : Object
	{
		internal TextAsset(byte[] bytes) { this.bytes = bytes; }

		public byte[] bytes { get; private set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public sealed class AssetBundle : Object
	{
		ZipArchive zip;
		readonly List<Object> loaded = new List<Object>();

		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path)) return null;
			try
			{
				return new AssetBundle { zip = ZipFile.OpenRead(path), name = Path.GetFileNameWithoutExtension(path) };
			}
			catch (InvalidDataException)
			{
				return null;
			}
		}

		public Object Load(string name)
		{
			if (zip == null) return null;
			foreach (ZipArchiveEntry e in zip.Entries)
			{
				if (e.Name.Length == 0) continue;
				string full = e.FullName.Substring(0, e.FullName.Length - Path.GetExtension(e.Name).Length);
				if (!string.Equals(Path.GetFileNameWithoutExtension(e.Name), name, StringComparison.OrdinalIgnoreCase)
					&& !string.Equals(full, name, StringComparison.OrdinalIgnoreCase)) continue;
				MemoryStream ms = new MemoryStream();
				using (Stream s = e.Open()) s.CopyTo(ms);
				Object asset = Resources.Convert(Path.GetFileNameWithoutExtension(e.Name), Path.GetExtension(e.Name), ms.ToArray());
				loaded.Add(asset);
				return asset;
			}
			return null;
		}

		/// <summary>Closes the archive; with true the assets loaded from it are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (zip != null) zip.Dispose();
			zip = null;
			if (unloadAllLoadedObjects)
				foreach (Object o in loaded) Destroy(o);
			loaded.Clear();
		}
	}
}
