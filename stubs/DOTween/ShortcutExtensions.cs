// Stand-in for DOTween (DG.Tweening): the Transform shortcuts src calls.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 1, endValue, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 2, endValue, duration);
        }

        // Moves one axis (0 x, 1 y, 2 z) of the local position, leaving the others as they are then.
        static Tweener LocalMoveAxis(Transform target, int axis, float endValue, float duration)
        {
            return Float(target, () => target.localPosition[axis], v =>
            {
                var position = target.localPosition;
                position[axis] = v;
                target.localPosition = position;
            }, endValue, duration);
        }

        // RotateMode.Fast: every Euler angle turns the shorter way to its end value.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is not read, here or in DOLocalRotate, while DOTween's other
            // rotate modes take other paths.
            return Rotation(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotation(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }

        private static Tweener Float(Transform target, Core.DOGetter<float> getter, Core.DOSetter<float> setter, float endValue, float duration)
        {
            var tween = DOTween.Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
            tween.target = target;
            return tween;
        }

        private static Tweener Vector(Transform target, Core.DOGetter<Vector3> getter, Core.DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var tween = DOTween.Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
            tween.target = target;
            return tween;
        }

        private static Tweener Rotation(Transform target, Core.DOGetter<Vector3> getter, Core.DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var tween = DOTween.Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) =>
                new Vector3(a.x + ShortestDelta(a.x, b.x) * t, a.y + ShortestDelta(a.y, b.y) * t, a.z + ShortestDelta(a.z, b.z) * t)));
            tween.target = target;
            return tween;
        }

        private static float ShortestDelta(float from, float to)
        {
            return ((to - from) % 360f + 540f) % 360f - 180f;
        }
    }
}
