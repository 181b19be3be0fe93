// Stand-in for Unity's WWW, for local files only: a file: URL is read at once, and its PNG or JPEG header gives the
// texture's size.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The file is read inside the constructor, not asynchronously as in Unity. A failure only logs
	/// a warning, and texture then gives an 8 by 8 Texture2D.
	/// </summary>
	public sealed class WWW
	{
		private readonly byte[] data;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				Uri uri = new Uri(url);
				if (!uri.IsFile) throw new IOException("only local files can be read here");
				data = File.ReadAllBytes(uri.LocalPath);
			}
			catch (Exception e)
			{
				Debug.LogWarning("WWW could not read " + url + ": " + e.Message);
			}
		}

		public string url { get; private set; }

		public Texture2D texture
		{
			get
			{
				int w = 8, h = 8;
				if (data != null) ReadSize(data, ref w, ref h);
				return new Texture2D(w, h);
			}
		}

		private static void ReadSize(byte[] b, ref int w, ref int h)
		{
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
				h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
				return;
			}
			if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return;
			int i = 2;
			while (i + 9 < b.Length)
			{
				if (b[i] != 0xFF)
				{
					i++;
					continue;
				}
				byte marker = b[i + 1];
				int length = (b[i + 2] << 8) | b[i + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = (b[i + 5] << 8) | b[i + 6];
					w = (b[i + 7] << 8) | b[i + 8];
					return;
				}
				i += 2 + length;
			}
		}
	}
}
