// Stand-in for the Unity.Mathematics package: the float lerp and unlerp.
namespace Unity.Mathematics
{
    public static class math
    {
        public static float lerp(float start, float end, float t) => start + (end - start) * t;
        public static float unlerp(float start, float end, float x) => (x - start) / (end - start);
    }
}
