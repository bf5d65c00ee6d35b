// Stand-in for Unity's UI Image (engine not available here)
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite;
		float m_FillAmount = 1f;

		public float fillAmount {
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		// Unity sizes the RectTransform to the sprite; a blank placeholder sprite has no size, so it is left alone.
		public void SetNativeSize()
		{
			RectTransform rt = GetComponent<RectTransform>();
			if (sprite == null || rt == null || sprite.rect.width <= 0f || sprite.rect.height <= 0f) return;
			rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}
}
