// Stand-in for Unity UI (UnityEngine.EventSystems): the event handler interfaces that the UI components implement.
namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface ISelectHandler
	{
		void OnSelect(BaseEventData eventData);
	}

	public interface IDeselectHandler
	{
		void OnDeselect(BaseEventData eventData);
	}

	public interface ISubmitHandler
	{
		void OnSubmit(BaseEventData eventData);
	}

	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}
