// Stand-in for the Unity engine's Time: a virtual clock, each frame is 1/60 s.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return Engine.FrameTime * Engine.timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return Engine.FrameTime; }
        }

        public static float time
        {
            get { return (float)Engine.time; }
        }

        public static float unscaledTime
        {
            get { return (float)Engine.unscaledTime; }
        }

        // since the process started: it goes on across Engine.Reset
        public static float realtimeSinceStartup
        {
            get { return (float)Engine.sinceStartup; }
        }

        public static int frameCount
        {
            get { return Engine.frameCount; }
        }

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = value; }
        }
    }
}
