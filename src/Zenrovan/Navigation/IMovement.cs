/*
 * The contract every mover shares. Callers hand over a Target through Move, can pause or stop, and
 * can read the distance, speed and the move and rotate switches. They can also subscribe to events
 * raised when a new target is set and when it is reached. StateChanged is the parameterless
 * delegate used for both events.
 */
using UnityEngine;

namespace Zenrovan.Navigation
{
    public delegate void StateChanged();

    public interface IMovement
    {
        /// <summary>
        /// Movement.Move raises this after the target and both switches have been set.
        /// </summary>
        event StateChanged OnNewTarget;

        /// <summary>
        /// In the shown movers, this is raised from the interval update every time the mover is
        /// inside stopping distance, so subscribers can hear it many times for one target.
        /// </summary>
        event StateChanged OnTargetReached;

        /// <summary>
        /// The desired location of the object
        /// </summary>
        Target Target { get; set; }

        /// <summary>
        /// If the entity is not at the position, but it has either reached its target or is unable to move
        /// </summary>
        bool Moving { get; }       

        /// <summary>
        /// The distance away from the target the object is
        /// </summary>
        float RemainingDistance { get; }

        /// <summary>
        /// The distance that is determined to be close enough to a target
        /// </summary>
        float StoppingDistance { get; }

        /// <summary>
        /// If this object can move
        /// </summary>
        bool CanMove { get; set; }

        /// <summary>
        /// If this object can rotate
        /// </summary>
        bool CanRotate { get; set; }

        /// <summary>
        /// The velocity of the character
        /// </summary>
        float Speed { get; }

        /// <summary>
        /// Move the AI to the specified target position
        /// </summary>
        /// <param name="target"></param>
        void Move(Target target);

        /// <summary>
        /// Pause the movement of the AI
        /// </summary>
        void Pause();

        /// <summary>
        /// Stop the movement of the AI
        /// </summary>
        void Stop();
    }
}
