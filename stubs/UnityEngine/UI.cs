// Stands in for UnityEngine.UI (and UnityEngine's Canvas, RectOffset): UI components that hold their values; no layout or drawing.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public int sortingLayerID { get; set; }
		public static void ForceUpdateCanvases() { }
	}

	public class RectOffset
	{
		public int top { get; set; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
	}

	public class Image : Graphic
	{
		float fill = 1;
		public Sprite sprite { get; set; }
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
		/// <summary>
		/// Does nothing here, unlike Unity, which resizes the RectTransform to the sprite's native
		/// pixel size.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Button : UIBehaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Slider : UIBehaviour
	{
		float v;
		public float value { get => v; set => v = Mathf.Clamp01(value); }
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content { get; set; }
	}

	public class LayoutElement : UIBehaviour
	{
		public float flexibleHeight { get; set; } = -1;
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		public Vector2 spacing { get; set; }
	}
}
