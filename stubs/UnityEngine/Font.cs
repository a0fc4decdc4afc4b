// Stand-in for the Unity engine, written for this project's scripts: fonts with glyph metrics from a small text file.
//
// Font file (<name>.font, UTF-8 text, one directive a line, '#' starts a comment, numbers in pixels):
//   cell 33                     cell size: line height and the width of a full cell
//   texture 1024 1024           width and height of the font texture (a virtual atlas)
//   range 0020-007E 17          first-last code point (hex, inclusive) and their advance width
// Defaults: cell 32, texture 1024 1024, no ranges. Counting the code points of the ranges in file order,
// glyph i sits in atlas cell i: column i % (width / cell), row i / (width / cell) from the top; cells past
// the bottom edge go on below (negative v) and stay distinct. GetCharacterInfo gives, for a code point in a
// range: index = code point, width = advance, vert = Rect(0, 0, advance, -cell) (the quad runs from the pen
// position right by advance and down by cell), uv = Rect(column*cell/width, 1 - (row+1)*cell/height,
// advance/width, cell/height), flipped = false; false for any other character.
//
// Host-facing API: font.TryGetCharacter(Rect uv, out char c) tells which character a quad with these
// texture coordinates shows (the centre of the rect decides, so clipped or padded quads still match).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public sealed class Font : Object
	{
		readonly int cell = 32;
		readonly int texWidth = 1024;
		readonly int texHeight = 1024;
		readonly List<int[]> ranges = new List<int[]>();   // first, last, advance

		internal Font(string text)
		{
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Split('#')[0].Trim();
				if (line.Length == 0) continue;
				string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				switch (f[0])
				{
					case "cell":
						cell = int.Parse(f[1]);
						break;
					case "texture":
						texWidth = int.Parse(f[1]);
						texHeight = int.Parse(f[2]);
						break;
					case "range":
						string[] r = f[1].Split('-');
						ranges.Add(new int[] { int.Parse(r[0], NumberStyles.HexNumber), int.Parse(r[1], NumberStyles.HexNumber), int.Parse(f[2]) });
						break;
					default:
						throw new FormatException("font file: unknown directive '" + f[0] + "'");
				}
			}
			material = new Material("") { mainTexture = new Texture2D(texWidth, texHeight, TextureFormat.ARGB32, false) };
		}

		/// <summary>Its mainTexture is the font's Texture2D.</summary>
		public Material material { get; private set; }

		int Columns { get { return Math.Max(1, texWidth / cell); } }

		public bool GetCharacterInfo(char ch, out CharacterInfo info)
		{
			info = new CharacterInfo();
			int i = 0;
			foreach (int[] r in ranges)
			{
				if (ch >= r[0] && ch <= r[1])
				{
					i += ch - r[0];
					int col = i % Columns, row = i / Columns;
					info.index = ch;
					info.width = r[2];
					info.vert = new Rect(0f, 0f, r[2], -cell);
					info.uv = new Rect((float)col * cell / texWidth, 1f - (float)(row + 1) * cell / texHeight, (float)r[2] / texWidth, (float)cell / texHeight);
					return true;
				}
				i += r[1] - r[0] + 1;
			}
			return false;
		}

		/// <summary>Sink: every glyph of the ranges is always in the texture.</summary>
		public void RequestCharactersInTexture(string characters) { }

		public bool TryGetCharacter(Rect uv, out char c)
		{
			c = '\0';
			double cx = (uv.x + uv.width / 2.0) * texWidth / cell;
			double cy = (1.0 - (uv.y + uv.height / 2.0)) * texHeight / cell;
			if (cx < 0 || cy < 0 || cx >= Columns) return false;
			int i = (int)Math.Floor(cy) * Columns + (int)Math.Floor(cx);
			foreach (int[] r in ranges)
			{
				if (i <= r[1] - r[0])
				{
					c = (char)(r[0] + i);
					return true;
				}
				i -= r[1] - r[0] + 1;
			}
			return false;
		}
	}
}
