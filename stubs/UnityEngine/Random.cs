// Stand-in for Unity 4's UnityEngine API (not the engine): Random.
namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed = System.Environment.TickCount;
        private static System.Random s_Random = new System.Random(s_Seed);

        /// <summary>
        /// NextDouble never returns 1, so value and the float Range never reach their upper bound,
        /// unlike Unity's inclusive ones.
        /// </summary>
        public static float value { get { return (float)s_Random.NextDouble(); } }

        public static float Range(float min, float max)
        {
            return min + (float)(s_Random.NextDouble() * ((double)max - min));
        }

        public static int Range(int min, int max)
        {
            return min < max ? s_Random.Next(min, max) : min;
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); }
        }
    }
}
