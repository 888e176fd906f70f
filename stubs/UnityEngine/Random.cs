// Stands in for UnityEngine.Random: a seedable System.Random. Range(int,int) excludes max, Range(float,float) includes it.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random g_Random = new System.Random();
        static int g_Seed;

        public static int seed
        {
            get { return g_Seed; }
            set
            {
                g_Seed = value;
                // A seed gives System.Random's sequence here, not Unity's, so seeded values differ
                // from the engine.
                g_Random = new System.Random(value);
            }
        }

        public static void InitState(int seed)
        {
            Random.seed = seed;
        }

        public static float value
        {
            get { return (float)(g_Random.Next(0, 16777217) / 16777216.0); }
        }

        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return g_Random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
