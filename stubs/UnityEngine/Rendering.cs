// Stand-in for Unity's rendering side: renderers, materials, textures, cameras and text meshes keep their values;
// nothing is drawn. Cameras map screen and world points one to one.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int texWidth;
		internal int texHeight;

		public int width { get { return texWidth; } }
		public int height { get { return texHeight; } }
	}

	public sealed class Texture2D : Texture
	{
		internal Texture2D(int width, int height)
		{
			texWidth = width;
			texHeight = height;
		}
	}

	public sealed class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material ownMaterial;

		/// <summary>The renderer's own material (made on first use, as Unity instantiates it).</summary>
		public Material material
		{
			get
			{
				if (ownMaterial == null) ownMaterial = new Material();
				return ownMaterial;
			}
			set { ownMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 100f;
		public float nearClipPlane = 0.3f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in Scene.FindAll(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }

		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, -1000f), Vector3.forward); }
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
	}

	public sealed class Font : Object { }
}
