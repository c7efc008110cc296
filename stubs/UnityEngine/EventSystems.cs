// Stands in for UnityEngine.EventSystems: the current EventSystem, pointer click handlers and event data.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		static EventSystem cur;
		GameObject selected;
		public static EventSystem current { get => Object.IsNull(cur) ? cur = new EventSystem() : cur; set => cur = value; }
		public GameObject currentSelectedGameObject => selected;
		public void SetSelectedGameObject(GameObject selected) => this.selected = selected;
		void OnEnable() { cur = this; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

	public abstract class AbstractEventData { public virtual void Use() { } }
	public class BaseEventData : AbstractEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
		public GameObject selectedObject { get; set; }
	}
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerPress { get; set; }
		public Vector2 position { get; set; }
	}
}
