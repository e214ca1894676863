using UnityEngine.EventSystems;

/// <summary>
/// Event-system drop handler taking base event data instead of pointer data.
/// </summary>
public interface IDropHandler : IEventSystemHandler
{
	void OnDrop(BaseEventData eventData);
}
