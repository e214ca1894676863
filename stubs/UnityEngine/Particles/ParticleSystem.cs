// Stand-in for UnityEngine.ParticleSystem (Unity engine): the settings behind the struct modules (which
// write through to the system), play state, and a kept list of particles. Each frame a playing system
// emits its rate over time, counts its duration (looping or not) and ages its particles, which die at
// the end of their lifetime; particles do not move. playOnAwake plays on activation; deactivation
// stops and clears. Play/Stop/Clear act on child systems too by default.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ParticleSystemShapeType
    {
        Sphere = 0, SphereShell = 1, Hemisphere = 2, HemisphereShell = 3, Cone = 4, Box = 5, Mesh = 6, ConeShell = 7,
        ConeVolume = 8, ConeVolumeShell = 9, Circle = 10, CircleEdge = 11, SingleSidedEdge = 12, MeshRenderer = 13,
        SkinnedMeshRenderer = 14, BoxShell = 15, BoxEdge = 16, Donut = 17, Rectangle = 18
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public sealed class ParticleSystem : Component
    {
        private enum PlayState { Stopped, Playing, Paused }

        [SerializeField] internal float duration = 5f;
        [SerializeField] internal bool looping = true;
        [SerializeField] internal bool playOnAwake = true;
        [SerializeField] internal MinMaxCurve startLifetime = 5f;
        [SerializeField] internal MinMaxCurve startSpeed = 5f;
        [SerializeField] internal MinMaxCurve startSize = 1f;
        [SerializeField] internal MinMaxCurve gravityModifier = 0f;
        [SerializeField] internal MinMaxGradient startColor = Color.white;
        [SerializeField] internal ParticleSystemSimulationSpace simulationSpace;
        [SerializeField] internal int maxParticles = 1000;
        [SerializeField] internal bool emissionEnabled = true;
        [SerializeField] internal MinMaxCurve rateOverTime = 10f;
        [SerializeField] internal ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
        [SerializeField] internal float shapeRadius = 1f;
        [SerializeField] internal Vector3 shapeBox = Vector3.one;
        [SerializeField] internal MinMaxGradient colorOverLifetimeColor = Color.white;

        private readonly List<Particle> particles = new List<Particle>();
        private readonly System.Random random = new System.Random(0);
        private PlayState state;
        private bool emitting;
        private float time;
        private float emitDebt;
        private bool wasActive;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        public bool isPlaying { get { return state == PlayState.Playing; } }
        public bool isEmitting { get { return state == PlayState.Playing && emitting; } }
        public int particleCount { get { return particles.Count; } }

        private IEnumerable<ParticleSystem> Tree(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Tree(withChildren))
            {
                if (ps.state == PlayState.Stopped) ps.time = ps.emitDebt = 0f;
                ps.state = PlayState.Playing;
                ps.emitting = true;
            }
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem ps in Tree(withChildren))
            {
                ps.emitting = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.particles.Clear();
                if (ps.particles.Count == 0) ps.state = PlayState.Stopped;
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Tree(withChildren)) ps.particles.Clear();
        }

        public void Emit(int count)
        {
            Emit(new EmitParams(), count);
        }

        /// <summary>Emits count particles from the main settings, with the values set in emitParams instead.</summary>
        public void Emit(EmitParams emitParams, int count)
        {
            if (state == PlayState.Stopped)
            {
                state = PlayState.Playing;
                emitting = false;
            }
            for (int i = 0; i < count && particles.Count < maxParticles; i++)
            {
                float lifetime = startLifetime.Sample(random);
                float size = startSize.Sample(random);
                particles.Add(new Particle
                {
                    position = emitParams.pos ?? (simulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero),
                    rotation3D = emitParams.rot ?? Vector3.zero,
                    startSize3D = new Vector3(size, size, size),
                    startLifetime = lifetime,
                    remainingLifetime = lifetime
                });
            }
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, this.particles.Count);
            this.particles.CopyTo(0, particles, 0, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size = -1)
        {
            this.particles.Clear();
            this.particles.AddRange(particles.Take(Math.Min(size < 0 ? particles.Length : size, maxParticles)));
        }

        public void SetEmissionRate(float emissionRate)
        {
            rateOverTime = emissionRate;
        }

        private void Advance(float dt)
        {
            if (state != PlayState.Playing) return;
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime <= 0f) particles.RemoveAt(i);
                else particles[i] = p;
            }
            if (emitting)
            {
                if (emissionEnabled)
                {
                    emitDebt += rateOverTime.Sample(random) * dt;
                    int n = (int)emitDebt;
                    emitDebt -= n;
                    Emit(n);
                }
                time += dt;
                if (time >= duration)
                {
                    if (looping && duration > 0f) time %= duration;
                    else emitting = false;
                }
            }
            if (!emitting && particles.Count == 0) state = PlayState.Stopped;
        }

        private void Awake()
        {
            wasActive = true;
            if (playOnAwake) Play(false);
        }

        /// <summary>Runs every system's frame; called once a frame by the player loop.</summary>
        internal static void Tick()
        {
            foreach (ParticleSystem ps in Engine.components.OfType<ParticleSystem>().ToList())
            {
                if (ps.destroyed) continue;
                bool active = ps.gameObject.activeInHierarchy;
                if (active && !ps.wasActive && ps.playOnAwake) ps.Play(false);
                if (!active && ps.wasActive) ps.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
                ps.wasActive = active;
                if (active) ps.Advance(Time.deltaTime);
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem ps;

            internal MainModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public bool playOnAwake { get { return ps.playOnAwake; } set { ps.playOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return ps.startLifetime; } set { ps.startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return ps.startSpeed; } set { ps.startSpeed = value; } }
            public MinMaxCurve gravityModifier { get { return ps.gravityModifier; } set { ps.gravityModifier = value; } }
            public MinMaxGradient startColor { get { return ps.startColor; } set { ps.startColor = value; } }
            public int maxParticles { get { return ps.maxParticles; } set { ps.maxParticles = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem ps;

            internal EmissionModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public MinMaxCurve rateOverTime { get { return ps.rateOverTime; } set { ps.rateOverTime = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem ps;

            internal ShapeModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public ParticleSystemShapeType shapeType { get { return ps.shapeType; } set { ps.shapeType = value; } }
            public float radius { get { return ps.shapeRadius; } set { ps.shapeRadius = value; } }
            public Vector3 box { get { return ps.shapeBox; } set { ps.shapeBox = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem ps;

            internal ColorOverLifetimeModule(ParticleSystem ps)
            {
                this.ps = ps;
            }

            public MinMaxGradient color { get { return ps.colorOverLifetimeColor; } set { ps.colorOverLifetimeColor = value; } }
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 rotation3D { get; set; }
            public Vector3 startSize3D { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
        }

        /// <summary>Values that override the main settings for Emit; only those set apply.</summary>
        public struct EmitParams
        {
            internal Vector3? pos, vel, rot;

            public Vector3 position { get { return pos ?? Vector3.zero; } set { pos = value; } }
            public Vector3 velocity { get { return vel ?? Vector3.zero; } set { vel = value; } }
            public Vector3 rotation3D { get { return rot ?? Vector3.zero; } set { rot = value; } }
            public bool applyShapeToPosition { get; set; }
        }

        [Serializable]
        public struct MinMaxCurve
        {
            [SerializeField] private ParticleSystemCurveMode m_Mode;
            [SerializeField] private float m_ConstantMin;
            [SerializeField] private float m_ConstantMax;

            public MinMaxCurve(float constant)
            {
                m_Mode = ParticleSystemCurveMode.Constant;
                m_ConstantMin = 0f;
                m_ConstantMax = constant;
            }

            public float constant { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
            public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }

            internal float Sample(System.Random random)
            {
                if (m_Mode != ParticleSystemCurveMode.TwoConstants) return m_ConstantMax;
                return m_ConstantMin + (float)random.NextDouble() * (m_ConstantMax - m_ConstantMin);
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            [SerializeField] private Color m_ColorMax;

            public MinMaxGradient(Color color)
            {
                m_ColorMax = color;
            }

            public Color color { get { return m_ColorMax; } set { m_ColorMax = value; } }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
