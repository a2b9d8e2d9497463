// Stand-in for DOTween (DG.Tweening): Transform.DOMove with OnComplete, stepped by Host's frames.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal TweenCallback onComplete;
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Moves the transform in a straight line to endValue over duration seconds.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var tween = new Tweener();
            Vector3 start = target.position;
            float elapsed = 0;
            Host.AddTween(dt =>
            {
                if (!target) return true;
                elapsed += dt;
                target.position = Vector3.Lerp(start, endValue, duration <= 0 ? 1 : elapsed / duration);
                if (elapsed + 1e-4f < duration) return false;
                tween.onComplete?.Invoke();
                return true;
            });
            return tween;
        }
    }
}
