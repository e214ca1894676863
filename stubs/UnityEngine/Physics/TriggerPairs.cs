// Part of the physics stand-in: the trigger pass of a fixed step. Pairs of live colliders whose
// shapes overlap, one of them a trigger and at least one on a moving body, get Enter, then Stay on
// later steps, then Exit once they part or either side is disabled, deactivated or destroyed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal sealed class TriggerPairs<T> where T : Component
    {
        private readonly string suffix;
        private Dictionary<(int, int), (T, T)> touching = new Dictionary<(int, int), (T, T)>();
        private Func<T, Component> body;

        internal TriggerPairs(string suffix)
        {
            this.suffix = suffix;
        }

        internal void Clear()
        {
            touching.Clear();
        }

        internal void Step(List<T> colliders, Func<T, bool> isTrigger, Func<T, Component> body, Func<T, T, bool> overlap)
        {
            this.body = body;
            var now = new Dictionary<(int, int), (T, T)>();
            Component[] bodies = colliders.Select(body).ToArray();
            bool[] triggers = colliders.Select(isTrigger).ToArray();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (!triggers[i] && !triggers[j] || bodies[i] == null && bodies[j] == null || bodies[i] == bodies[j] || !overlap(colliders[i], colliders[j])) continue;
                    now[Key(colliders[i], colliders[j])] = (colliders[i], colliders[j]);
                }
            }
            var before = touching;
            touching = now;
            foreach (var pair in before.Where(p => !now.ContainsKey(p.Key))) Send("OnTriggerExit", pair.Value);
            foreach (var pair in now) Send(before.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter", pair.Value);
        }

        private static (int, int) Key(T a, T b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        private void Send(string message, (T, T) pair)
        {
            Deliver(message + suffix, pair.Item1, pair.Item2);
            Deliver(message + suffix, pair.Item2, pair.Item1);
        }

        /// <summary>To the behaviours (disabled ones too, as Unity does) of self's object and of its body's object.</summary>
        private void Deliver(string message, T self, T other)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            Component b = body(self);
            IEnumerable<MonoBehaviour> receivers = self.GetComponents<MonoBehaviour>();
            if (b != null && b.gameObject != self.gameObject) receivers = receivers.Concat(b.GetComponents<MonoBehaviour>());
            foreach (MonoBehaviour mb in receivers.ToList())
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Send(mb, message, other, typeof(T));
            }
        }
    }
}
