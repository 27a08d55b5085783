// Stand-in for the Unity engine: what draws and animates. Nothing is drawn here: each part keeps its
// values, and Engine.Show prints them in place of a picture.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Color color;

		public void SetColor(string propertyName, Color value) { color = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		internal override string Describe()
		{
			return enabled ? "sprite " + (sprite == null ? "none" : sprite.name) + " " + color : null;
		}
	}

	public class LineRenderer : Renderer
	{
		public Material material;
		readonly Vector3[] _positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }

		internal override string Describe()
		{
			return enabled ? "laser " + _positions[0] + " to " + _positions[1] + (material == null ? "" : " " + material.color) : null;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;

		/// <summary>Normals only light a rendered mesh; there is no renderer here.</summary>
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;

		internal override string Describe()
		{
			return mesh == null ? null : "mesh " + mesh.name + " " + string.Join(" ", mesh.vertices.Select(v => v.ToString()));
		}
	}

	public class MeshRenderer : Renderer
	{
		public Material[] materials;
	}

	public class TextMesh : Component
	{
		public string text;

		internal override string Describe() { return "text \"" + text + "\""; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		int _emitted;

		public void Emit(int count) { _emitted += count; }

		internal override string Describe()
		{
			return "particles " + (enableEmission ? "emitting" : "off") + (_emitted > 0 ? " burst " + _emitted : "");
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		readonly SortedDictionary<string, object> _values = new SortedDictionary<string, object>();

		public void SetFloat(string name, float value) { _values[name] = value; }
		public void SetBool(string name, bool value) { _values[name] = value; }

		internal override string Describe()
		{
			return "animator" + string.Concat(_values.Select(p => " " + p.Key + "=" + (p.Value is float ? Show.F((float)p.Value) : p.Value)))
				+ (speed != 1 ? " speed " + Show.F(speed) : "");
		}
	}

	/// <summary>Editor drawing: Unity never calls OnDrawGizmos in a running game, and neither does the stand-in.</summary>
	public static class Gizmos
	{
		public static Color color;

		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	static class Show
	{
		internal static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;

		internal override string Describe() { return enabled ? "image alpha " + Show.F(color.a) : null; }
	}
}
