// Stand-in for Unity's EventSystems: the current selection and the drag handlers' data.
namespace UnityEngine.EventSystems
{
	/// <summary>The UI event system; the host selects the object a click is aimed at.</summary>
	public class EventSystem : Behaviour
	{
		/// <summary>Always an instance in the stand-in.</summary>
		public static EventSystem current { get; } = new EventSystem();

		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
