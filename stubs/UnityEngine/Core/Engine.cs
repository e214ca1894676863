// Part of the Unity engine stand-in: the object registry and the player loop (Start, FixedUpdate,
// Update, coroutines, Invoke, LateUpdate, end of frame, deferred destruction) that StandIn drives.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<ScriptableObject> Assets = new List<ScriptableObject>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
        internal static bool inFixedStep;
        internal static bool buildingAsset;
        internal static int deferWake;
        private static readonly List<Component> deferred = new List<Component>();

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.InAsset).ToList();
        }

        internal static object Create(Type type)
        {
            return Activator.CreateInstance(type, true);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        // ---- Lifecycle ----

        internal static void Added(Component c)
        {
            components.Add(c);
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        private static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            if (deferWake > 0)
            {
                if (!deferred.Contains(c)) deferred.Add(c);
                return;
            }
            c.awoken = true;
            Messages.Send(c, "Awake");
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void WakeDeferred()
        {
            List<Component> all = deferred.ToList();
            deferred.Clear();
            foreach (Component c in all)
            {
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        internal static void Enable(Behaviour b)
        {
            if (b.enableSent) return;
            b.enableSent = true;
            Messages.Send(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.enableSent) return;
            b.enableSent = false;
            Messages.Send(b, "OnDisable");
        }

        internal static void Activated(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!go.activeInHierarchy) return;
                if (!c.awoken) Wake(c);
                else if (c is Behaviour && ((Behaviour)c).enabled) Enable((Behaviour)c);
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c is Behaviour) Disable((Behaviour)c);
            }
            Coroutines.StopOn(go);
        }

        private static bool ActiveWithin(GameObject g, GameObject top)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeSelf) return false;
                if (t.gameObject == top) return true;
            }
            return true;
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            bool nowActive = go.activeInHierarchy;
            if (wasActive == nowActive) return;
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
            {
                if (!ActiveWithin(t.gameObject, go)) continue;
                if (nowActive) Activated(t.gameObject);
                else Deactivated(t.gameObject);
            }
        }

        // ---- Destruction ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (delay > 0f) timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> all = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
                foreach (GameObject g in all)
                {
                    if (g.activeInHierarchy) Deactivated(g);
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToList())
                    {
                        if (c.awoken) Messages.Send(c, "OnDestroy");
                    }
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.transform.parentTransform = null;
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) Forget(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
                    return;
                }
                if (comp is Behaviour) Disable((Behaviour)comp);
                if (comp.awoken) Messages.Send(comp, "OnDestroy");
                Forget(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            ScriptableObject so = obj as ScriptableObject;
            if (so != null)
            {
                Messages.Send(so, "OnDisable");
                Messages.Send(so, "OnDestroy");
                Assets.Remove(so);
            }
            obj.destroyed = true;
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            components.Remove(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb);
            }
        }

        private static void ProcessDestroys()
        {
            foreach (var due in timedDestroy.Where(p => Time.time >= p.Key - 1e-5f).ToList())
            {
                timedDestroy.Remove(due);
                if (!pendingDestroy.Contains(due.Value)) pendingDestroy.Add(due.Value);
            }
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        // ---- The player loop ----

        private static List<T> Live<T>() where T : Component
        {
            return components.OfType<T>().ToList();
        }

        private static void Call(string message, bool needsStart = true)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (mb.destroyed || !mb.isActiveAndEnabled || !mb.awoken || (needsStart && !mb.started)) continue;
                Messages.Send(mb, message);
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<MonoBehaviour> pending = Live<MonoBehaviour>().Where(m => !m.started && m.awoken && !m.destroyed && m.isActiveAndEnabled).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }
        }

        internal static void Frame(float dt)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            SceneManager.ProcessPending();
            AudioSource.Tick();
            ParticleSystem.Tick();
            Video.VideoPlayer.Tick();
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f && Time.fixedDeltaTime > 0f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                inFixedStep = true;
                Call("FixedUpdate");
                Physics.Step();
                inFixedStep = false;
                Coroutines.ResumeFixed();
            }
            Call("Update");
            Invokes.Process();
            Coroutines.ResumeUpdate();
            DG.Tweening.DOTween.Update();
            UnityEngine.AI.NavMeshAgent.UpdateAll();
            Call("LateUpdate");
            Coroutines.ResumeEndOfFrame();
            ProcessDestroys();
            Input.EndFrame();
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (mb.destroyed || !mb.awoken || !mb.gameObject.activeInHierarchy) continue;
                if (arg == null) Messages.Send(mb, message);
                else Messages.Send(mb, message, arg, arg.GetType());
            }
        }

        internal static void Reset()
        {
            foreach (Component c in components) c.destroyed = true;
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            foreach (ScriptableObject so in Assets) so.destroyed = true;
            objects.Clear();
            components.Clear();
            Assets.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            Coroutines.running.Clear();
            Invokes.Clear();
            inFixedStep = false;
            buildingAsset = false;
            deferWake = 0;
            deferred.Clear();
        }
    }
}
