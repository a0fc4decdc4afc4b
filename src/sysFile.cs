using UnityEngine;

public class sysFile {
	/// <summary>
	/// Reads the data file fname (no extension) from Resources as a TextAsset. A missing file gives
	/// null and size 0. Data that is read as bytes (images included) ships as a TextAsset, e.g.
	/// "set_10000.bytes", since the engine gives no raw bytes for a texture asset. The bytes are a
	/// copy: callers write into them (the palette overlay of java_image_ptn_set_file).
	/// </summary>
	public static byte[] fread_buff(string fname, out int size) {
		TextAsset asset = Resources.Load(fname) as TextAsset;
		if (asset == null) {
			size = 0;
			return null;
		}
		byte[] buff = (byte[])asset.bytes.Clone();
		size = buff.Length;
		return buff;
	}
}
