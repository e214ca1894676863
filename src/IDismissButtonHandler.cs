using UnityEngine.EventSystems;

/// <summary>
/// Event-system handler contract for a dismiss button, given the base event data.
/// </summary>
public interface IDismissButtonHandler : IEventSystemHandler
{
	void OnDismissButton(BaseEventData eventData);
}
