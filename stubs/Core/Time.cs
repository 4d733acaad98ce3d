// Stand-in for Unity's Time, used to run the game's scripts off the engine: frames of 1/30 s.
namespace UnityEngine
{
    public static class Time
    {
        // Sums kept in double so that waits of whole frames end on the frame they should.
        internal static double timeD, unscaledTimeD, sinceLevelD;
        internal static long frames;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)timeD; } }
        public static float unscaledTime { get { return (float)unscaledTimeD; } }
        public static float timeSinceLevelLoad { get { return (float)sinceLevelD; } }
        public static float timeScale { get; set; } = 1f;

        internal static void BeginFrame()
        {
            frames++;
            unscaledDeltaTime = EngineLoop.FrameTime;
            deltaTime = unscaledDeltaTime * timeScale;
            unscaledTimeD += 1.0 / 30.0;
            timeD += 1.0 / 30.0 * timeScale;
            sinceLevelD += 1.0 / 30.0 * timeScale;
        }

        internal static void ResetTime()
        {
            timeD = unscaledTimeD = sinceLevelD = 0;
            frames = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }
}
