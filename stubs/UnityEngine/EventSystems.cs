// Stands in for UnityEngine.EventSystems: the current EventSystem, pointer click handlers and event data.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		static EventSystem cur;
		GameObject selected;
		/// <summary>
		/// When there is none, current creates a bare EventSystem here, where Unity returns null.
		/// </summary>
		public static EventSystem current => Object.IsNull(cur) ? cur = new EventSystem() : cur;
		public GameObject currentSelectedGameObject => selected;
		public void SetSelectedGameObject(GameObject selected) => this.selected = selected;
		void OnEnable() { cur = this; }
	}

	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
	}
}
