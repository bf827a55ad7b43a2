/*
 * Samples a quadratic Bezier curve into an array of points and moves a Transform along such an
 * array with a linear DOTween tween, so the first method's output is the usual path for the
 * second.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Quadratic Bezier points, and a tween along them.
/// </summary>
public static class BezierUtils
{
    /// <summary>
    /// 二阶贝塞尔曲线：p0 起点，p1 控制点，p2 终点，取 count 个点
    /// </summary>
    public static Vector3[] GetBeizerList(Vector3 p0, Vector3 p1, Vector3 p2, int count)
    {
        Vector3[] points = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            // t runs from 0 to 1 with both ends included, so count 5 gives t = 0, 0.25, 0.5, 0.75,
            // 1; a single point takes t = 1 and is therefore p2.
            float t = count > 1 ? i / (float)(count - 1) : 1;
            points[i] = (1 - t) * (1 - t) * p0 + 2 * t * (1 - t) * p1 + t * t * p2;
        }
        return points;
    }

    /// <summary>
    /// 沿着点列匀速移动
    /// </summary>
    public static Tween DOBezier(this Transform target, Vector3[] path, float duration)
    {
        float progress = 0;
        return DOTween.To(() => progress, x =>
        {
            progress = x;
            // Progress 0..1 is spread over the segments: with 5 points and x = 0.6, f = 2.4, so
            // the target sits 40% of the way from path[2] to path[3]; at x = 1 both indices clamp
            // to the last point.
            float f = x * (path.Length - 1);
            int i = Mathf.Clamp((int)f, 0, path.Length - 1);
            int next = Mathf.Clamp(i + 1, 0, path.Length - 1);
            target.position = Vector3.Lerp(path[i], path[next], f - i);
        }, 1f, duration).SetEase(Ease.Linear);
    }
}
