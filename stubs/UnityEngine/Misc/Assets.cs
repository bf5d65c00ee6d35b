// Stand-in for Unity's Sprite, Texture, Texture2D, AudioClip, Material and Rect (engine and art not available here)
namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture {}

	public class Sprite : Object
	{
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { rect = rect, name = texture != null ? texture.name : "" };
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}
}
