// Part of the stand-in for the Unity engine, written from the game's callers.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A shader and the named colours and textures set on it.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : string.Empty;
		}

		/// <summary>A copy with the same shader and values.</summary>
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { Texture t; return m_Textures.TryGetValue("_MainTex", out t) ? t : null; }
			set { m_Textures["_MainTex"] = value; }
		}

		public void SetColor(string propertyName, Color color)
		{
			m_Colors[propertyName] = color;
		}

		/// <summary>The colour set under that name; white when none was.</summary>
		public Color GetColor(string propertyName)
		{
			Color c;
			return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}
	}
}
