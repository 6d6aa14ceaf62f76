// Engine stand-in (not the real engine): renderers, materials, textures, text meshes, particles and flares as state holders; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object {}
	public class Texture2D : Texture {}
	public class Flare : Object {}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		public int renderQueue = 2000;

		internal Material() {}
		public Material(Material source) { name = source.name; renderQueue = source.renderQueue; props = new Dictionary<string, object>(source.props); }

		public Color color { get { object c; return props.TryGetValue("_Color", out c) ? (Color)c : new Color(1, 1, 1, 1); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string propertyName, Color value) { props[propertyName] = value; }
		public void SetTexture(string propertyName, Texture value) { props[propertyName] = value; }
		public Texture GetTexture(string propertyName) { object t; props.TryGetValue(propertyName, out t); return t as Texture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		bool own;

		// Like the engine: the first access gives this renderer its own copy.
		public Material material
		{
			get
			{
				if(!own) { mat = mat != null ? new Material(mat) : new Material(); own = true; }
				return mat;
			}
			set { mat = value; own = true; }
		}

		internal override void AfterClone(Component original) { own = false; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public bool loop = true, enableEmission = true;
		public float startSpeed = 5f, startSize = 1f;
		public Color startColor = new Color(1, 1, 1, 1);
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Play only sets the flag in this stub: no particles are emitted and child systems are
		/// left alone, whereas Unity's Play starts child systems too by default.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
