using UnityEngine.EventSystems;

/// <summary>
/// Event-system handler contract for a start-move button, given the base event data.
/// </summary>
public interface IStartMoveButtonHandler : IEventSystemHandler
{
	void OnStartMoveButton(BaseEventData eventData);
}
