using UnityEngine.EventSystems;

/// <summary>
/// Event-system handler contract for a confirm button, given the base event data.
/// </summary>
public interface IConfirmButtonHandler : IEventSystemHandler
{
	void OnConfirmButton(BaseEventData eventData);
}
