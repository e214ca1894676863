/*
 * Constraints are updatables that also report an integer Order.
 */
namespace Spine {
	/// <summary>
	/// A constraint that is updated in a given order.</summary>
	public interface IConstraint : IUpdatable {
		int Order { get; }
	}
}
