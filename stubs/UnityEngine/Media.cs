// Stand-in for the Unity engine's API: assets and media components that keep what is set on them
// (Texture/Texture2D, Material, Shader, AudioClip, AudioSource, Camera, ParticleEmitter, TextAsset, Resources).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] png;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// Keeps the PNG bytes and takes the size from the PNG header; false (and unchanged) if they are not a PNG.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
			png = data;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		/// The PNG loaded, or a transparent PNG of the texture's size.
		public byte[] EncodeToPNG()
		{
			if (png != null) return png;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream ms = new MemoryStream();
			ms.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			Put(ihdr, 0, width); Put(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 6;	// 8 bits, RGBA
			Chunk(ms, "IHDR", ihdr);
			Chunk(ms, "IDAT", raw.ToArray());
			Chunk(ms, "IEND", new byte[0]);
			return ms.ToArray();
		}

		static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(MemoryStream ms, string type, byte[] data)
		{
			byte[] head = new byte[8];
			Put(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			ms.Write(head, 0, 8);
			ms.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] c = new byte[4];
			Put(c, 0, (int)~crc);
			ms.Write(c, 0, 4);
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Material(Shader shader) { }
		public Texture mainTexture { get; set; }
	}

	public class AudioClip : Object { }

	/// Keeps its clip and settings; Play/Stop set isPlaying (nothing is heard).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
	}

	public class ParticleEmitter : Component { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// A TextAsset read from Resources/<path> (with or without ".txt") beside the running program; null if none.
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string p in new[] { Path.Combine(dir, path), Path.Combine(dir, path + ".txt") })
				if (File.Exists(p)) return new TextAsset { name = Path.GetFileNameWithoutExtension(path), text = File.ReadAllText(p) };
			return null;
		}
	}
}
