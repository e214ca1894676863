/*
 * Runs actions that other threads queue on the main thread, at the next frame's update. It is
 * made at the start, on the main thread, so that a worker thread never has to create it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan
{
    /// <summary> Hands work from other threads to the main thread </summary>
    public class Dispatcher : Singleton<Dispatcher>
    {
        private readonly Queue<Action> actions = new Queue<Action>();

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void Create()
        {
            // Reading the instance makes it
            Dispatcher dispatcher = Instance;
        }

        /// <summary> Queues the action to run on the main thread </summary>
        public void InvokeAsync(Action action)
        {
            lock (actions)
            {
                actions.Enqueue(action);
            }
        }

        private void Update()
        {
            while (true)
            {
                Action action;
                lock (actions)
                {
                    if (actions.Count == 0)
                    {
                        return;
                    }
                    action = actions.Dequeue();
                }
                action();
            }
        }
    }
}
