/*
 * Event receiver with a trigger that takes no key and an overload that takes a string key.
 */
namespace Zenrovan
{
	public interface IEventListener
	{
		void OnTriggerEvent();
		void OnTriggerEvent(string key);
	}
}
