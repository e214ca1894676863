using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Event-system handler for swapping a block, given the next block's button object.
/// </summary>
public interface ISwapBlockHandler : IEventSystemHandler
{
	void OnSwapBlock(BaseEventData eventData, GameObject nextBlockButton);
}
