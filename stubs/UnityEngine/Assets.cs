// Stand-in for Unity's asset types TextAsset, Material and Shader: a TextAsset holds its text; a Material keeps the
// colours and offsets set on it; Shader.PropertyToID gives each property name one stable id.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();

		public static int PropertyToID(string name)
		{
			lock (Ids)
			{
				int id;
				if (!Ids.TryGetValue(name, out id))
				{
					id = Ids.Count + 1;
					Ids[name] = id;
				}
				return id;
			}
		}
	}

	public class Material : Object
	{
		private Dictionary<int, Color> Colors = new Dictionary<int, Color>();
		private Dictionary<int, Vector2> Offsets = new Dictionary<int, Vector2>();

		// A blank placeholder, as for missing art.
		public Material()
		{
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			Colors = new Dictionary<int, Color>(source.Colors);
			Offsets = new Dictionary<int, Vector2>(source.Offsets);
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Vector2 mainTextureOffset
		{
			get
			{
				Vector2 offset;
				return Offsets.TryGetValue(Shader.PropertyToID("_MainTex"), out offset) ? offset : Vector2.zero;
			}
			set { Offsets[Shader.PropertyToID("_MainTex")] = value; }
		}

		public void SetColor(int nameID, Color value)
		{
			Colors[nameID] = value;
		}

		public void SetColor(string name, Color value)
		{
			SetColor(Shader.PropertyToID(name), value);
		}

		// Unset colours read back as Unity's default for a colour property: white.
		public Color GetColor(int nameID)
		{
			Color value;
			return Colors.TryGetValue(nameID, out value) ? value : Color.white;
		}

		public Color GetColor(string name)
		{
			return GetColor(Shader.PropertyToID(name));
		}
	}
}
