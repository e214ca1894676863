/*
 * Timer contract with a readable current value and start, pause and stop controls.
 */
namespace Zenrovan.Timing
{
  /// <summary>
  /// A simple timer for countdown and elapsed time
  /// </summary>
  public interface ITimer
  {
    float Value { get; }
    void StartTimer();
    void PauseTimer(); // should remember time paused and resume from that time
    void StopTimer();
  }
}
