/*
 * Movement contract: move toward a Target, pause or stop, with toggles for moving and rotating,
 * readouts of speed and remaining distance, and events raised on a new target and on arrival.
 */
namespace Zenrovan.Navigation
{
  /// <summary>
  /// Represents movement that can be applied to an object
  /// </summary>
  public interface IMovement
  {
    bool CanMove { get; set; }
    bool CanRotate { get; set; }
    bool Moving { get; }
    Target Target { get; set; }
    float RemainingDistance { get; }
    float Speed { get; }

		event StateChanged OnNewTarget;
		event StateChanged OnTargetReached;

    void Move(Target target);
    void Pause();
    void Stop();
  }
}
