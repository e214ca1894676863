/*
 * Anything updated by a single Update call that takes no parameters.
 */
namespace Spine {
	public interface IUpdatable {
		void Update ();
	}
}
