// Stand-in for DOTween (DG.Tweening.DOTween): the tween manager. A hidden DontDestroyOnLoad object
// steps every running tween by the engine's frame time.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent component;

        static DOTween()
        {
            Engine.Resetting += () =>
            {
                Clear();
                component = null;
            };
        }

        /// <summary>
        /// DOTween's Init takes optional settings (recycling, safe mode, log behaviour) and returns
        /// an object for setting capacities. This one takes no arguments, returns nothing and only
        /// creates the updater object.
        /// </summary>
        public static void Init()
        {
            if (component == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                component = go.AddComponent<DOTweenComponent>();
            }
        }

        public static void Clear(bool destroy = false)
        {
            foreach (Tween tween in tweens)
            {
                tween.active = false;
                tween.isPlaying = false;
            }
            tweens.Clear();
            if (destroy && component != null)
            {
                Object.Destroy(component.gameObject);
                component = null;
            }
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.sequenceParent == null && (Equals(tween.target, targetOrId) || Equals(tween.id, targetOrId)))
                {
                    if (complete)
                    {
                        tween.DoComplete();
                    }
                    tween.DoKill();
                    count++;
                }
            }
            return count;
        }

        public static int KillAll(bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.sequenceParent == null)
                {
                    if (complete)
                    {
                        tween.DoComplete();
                    }
                    tween.DoKill();
                    count++;
                }
            }
            return count;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, FloatPlugin.Instance), null);
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new TweenerCore<int, int, NoOptions>(getter, setter, endValue, duration, IntPlugin.Instance), null);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, Vector2Plugin.Instance), null);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, Vector3Plugin.Instance), null);
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, ColorPlugin.Instance), null);
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence(), null);
        }

        internal static T Add<T>(T tween, object target) where T : Tween
        {
            Init();
            tween.target = target;
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && tween.sequenceParent == null)
                {
                    tween.Update(tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
            }
            tweens.RemoveAll(tween => !tween.active || tween.sequenceParent != null);
        }

        internal static void Forget(DOTweenComponent destroyed)
        {
            if (ReferenceEquals(component, destroyed))
            {
                component = null;
                tweens.Clear();
            }
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            // Here tweens advance only in this Update step. DOTween also steps tweens set to late,
            // fixed or manual update at those points.
            DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }

        private void OnDestroy()
        {
            DOTween.Forget(this);
        }
    }
}
