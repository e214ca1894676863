using UnityEngine.EventSystems;

/// <summary>
/// Event-system handler contract for showing a hint, given the base event data.
/// </summary>
public interface IShowHintHandler : IEventSystemHandler
{
	void OnShowHint(BaseEventData eventData);
}
