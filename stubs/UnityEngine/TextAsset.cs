// Part of the stand-in for the Unity engine, written from the game's callers.
using System.Text;

namespace UnityEngine
{
	/// <summary>A data file loaded through Resources: its raw bytes and its text (UTF-8).</summary>
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(byte[] bytes, string name)
		{
			m_Bytes = bytes;
			this.name = name;
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		/// <summary>The text, without a UTF-8 byte order mark.</summary>
		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(m_Bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
	}
}
