// Stands in for UnityEngine.Time: advanced by EngineLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount
        {
            get { return EngineLoop.FrameCount; }
        }

        /// <summary>
        /// Sums the dt values passed to Advance, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return time; }
        }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }

        internal static void ResetState()
        {
            deltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            timeScale = 1f;
        }
    }
}
