/*
 * Receives an untyped object whenever a published context changes.
 */
namespace Zenrovan
{
	/// <summary>
	/// IContext listener
	/// </summary>
	public interface IContextListener
	{
		void ContextChanged(System.Object obj);
	}
}
