// Part of the stand-in for the Unity engine, written from the game's callers.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A shader by name, with the level-of-detail cap the quality code sets.</summary>
	public sealed class Shader : Object
	{
		internal static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		public int maximumLOD = -1;

		Shader(string name)
		{
			this.name = name;
		}

		/// <summary>The shader of that name; the same object each time.</summary>
		public static Shader Find(string name)
		{
			Shader shader;
			if (!s_Shaders.TryGetValue(name, out shader))
			{
				shader = new Shader(name);
				s_Shaders[name] = shader;
			}
			return shader;
		}
	}
}
