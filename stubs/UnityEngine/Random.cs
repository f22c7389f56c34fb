// Stand-in for UnityEngine's Random (engine not available here): one shared generator (System.Random) with Unity's range rules.
namespace UnityEngine
{
    public static class Random
    {
        private static int _seed = System.Environment.TickCount;
        private static System.Random _rnd = new System.Random(_seed);

        // Reading gives the last seed set; setting reseeds the shared generator.
        public static int seed
        {
            get { return _seed; }
            set { InitState(value); }
        }

        public static void InitState(int seed)
        {
            _seed = seed;
            _rnd = new System.Random(seed);
        }

        // A float in [0, 1], both ends included.
        public static float value
        {
            get { return _rnd.Next(0, 16777217) / 16777216f; }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min included, max excluded; with max < min the result lies in (max, min]; equal bounds give min.
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return _rnd.Next(min, max);
            }
            if (min > max)
            {
                return min - _rnd.Next(0, min - max);
            }
            return min;
        }
    }
}
