// Stand-in for UnityEngine.Time (Unity engine): the clock that StandIn's frames advance.
namespace UnityEngine
{
    public static class Time
    {
        private static float frameDelta;
        private static float scale = 1f;

        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static int captureFramerate { get; set; }

        public static float deltaTime
        {
            get { return Engine.inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Mathf.Max(0f, value); }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            realtimeSinceStartup += dt;
            frameDelta = dt * scale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            time = unscaledDeltaTime = realtimeSinceStartup = fixedTime = frameDelta = 0f;
            captureFramerate = 0;
            frameCount = 0;
            scale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
