// Stand-in for DOTween (DG.Tweening), not served by a registry: DOScaleY moves localScale.y to its
// end value over the duration, one step a frame after the coroutines.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOScaleY(this Transform target, float endValue, float duration)
        {
            float start = target.localScale.y, elapsed = 0;
            Host.tickers.Add(() =>
            {
                if (!target)
                {
                    return false;
                }
                elapsed += Time.deltaTime;
                float t = duration <= 0 ? 1 : Mathf.Clamp(elapsed / duration, 0, 1);
                target.localScale = new Vector3(target.localScale.x, start + (endValue - start) * t, target.localScale.z);
                return t < 1;
            });
        }
    }
}
