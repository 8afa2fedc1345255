// Stand-in for Unity's textures: pixels in memory, a blank screen to read, real PNG encoding.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public class Texture2D : Texture
	{
		int w, h;
		Color[] px;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The format and mipmap arguments are ignored, so pixels are kept as full float colours,
		/// whereas Unity stores them in the chosen format and loses precision.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width; h = height;
			px = new Color[w * h];
		}
		public override int width { get { return w; } }
		public override int height { get { return h; } }

		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) px[y * w + x] = color; }
		public Color GetPixel(int x, int y) { return px[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)]; }
		public void SetPixels(Color[] colors) { colors.CopyTo(px, 0); }
		public Color[] GetPixels() { return (Color[])px.Clone(); }
		// Reads the screen, which shows nothing here: black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}
		/// <summary>
		/// Both overloads do nothing here, while Unity uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		// RGBA 8-bit PNG, rows top first (texture row 0 is the bottom).
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++)
				{
					Color c = px[y * w + x];
					foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Mathf.Clamp(Mathf.RoundToInt(f * 255f), 0, 255));
				}
			}
			byte[] data = raw.ToArray();
			MemoryStream z = new MemoryStream();
			z.WriteByte(0x78); z.WriteByte(0x9C);
			using (DeflateStream d = new DeflateStream(z, CompressionMode.Compress, true)) d.Write(data, 0, data.Length);
			uint a = 1, b = 0;
			foreach (byte v in data) { a = (a + v) % 65521; b = (b + a) % 65521; }
			BE(z, (b << 16) | a);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			MemoryStream hdr = new MemoryStream();
			BE(hdr, (uint)w); BE(hdr, (uint)h);
			hdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", hdr.ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BE(Stream s, uint v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
			BE(s, (uint)data.Length);
			s.Write(t, 0, 4);
			s.Write(data, 0, data.Length);
			uint c = 0xFFFFFFFF;
			foreach (byte[] part in new[] { t, data })
				foreach (byte v in part)
				{
					c ^= v;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				}
			BE(s, ~c);
		}
	}
}
