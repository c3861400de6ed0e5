// Stand-in for DOTween (DG.Tweening.Plugins): the shake plugin, the random path DOShakePosition walks.
using UnityEngine;

namespace DG.Tweening.Plugins
{
    public static class ShakePlugin
    {
        /// Offsets from the start: 0, then one swing per 1/vibrato s, each turned back from the last
        /// by up to randomness degrees and smaller as time runs out, then 0 again.
        public static Vector3[] Waypoints(float duration, Vector3 strength, int vibrato, float randomness, bool snapping)
        {
            int n = Mathf.Max(1, Mathf.RoundToInt(vibrato * duration));
            Vector3[] points = new Vector3[n + 2];
            Vector3 dir = RandomDirection();
            for (int i = 1; i <= n; i++)
            {
                Quaternion turn = Quaternion.AngleAxis(Random.Range(-randomness, randomness), RandomDirection());
                dir = turn * -dir;
                Vector3 p = Vector3.Scale(dir, strength) * (1 - (i - 1f) / n);
                if (snapping) p = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
                points[i] = p;
            }
            return points;
        }

        /// The point at fraction k (0..1) of the path, moving straight between waypoints.
        public static Vector3 Evaluate(Vector3[] points, float k)
        {
            int segments = points.Length - 1;
            float f = Mathf.Clamp01(k) * segments;
            int i = Mathf.Min((int)f, segments - 1);
            return points[i] + (points[i + 1] - points[i]) * (f - i);
        }

        static Vector3 RandomDirection()
        {
            Vector3 v = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            return v.sqrMagnitude > 1e-4f ? v.normalized : Vector3.right;
        }
    }
}
