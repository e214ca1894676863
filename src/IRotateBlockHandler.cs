using UnityEngine.EventSystems;

/// <summary>
/// Event-system handler for rotating a block, given event data plus an axis value.
/// </summary>
public interface IRotateBlockHandler : IEventSystemHandler
{
	void OnRotateBlock(BaseEventData eventData, float axisData);
}
