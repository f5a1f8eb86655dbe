// Stand-in for DOTween (DG.Tweening.Core): the typed tweener, its getter/setter delegates and the
// value plugins that interpolate each value type.
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// This stub's TweenerCore has no ChangeStartValue, ChangeEndValue or ChangeValues methods.
    /// DOTween's TweenerCore offers them for changing a tween's values after it is created.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue;
        public T2 endValue;
        public T2 changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;

        private readonly ValuePlugin<T1, T2, TPlugOptions> plugin;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, ValuePlugin<T1, T2, TPlugOptions> plugin)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.plugin = plugin;
        }

        internal override void Startup()
        {
            startValue = plugin.ToValue(getter());
            if (isRelative)
            {
                endValue = plugin.Add(startValue, endValue);
            }
            changeValue = plugin.Change(startValue, endValue, plugOptions);
        }

        internal override void ApplyFrom(bool relative)
        {
            T2 current = plugin.ToValue(getter());
            startValue = relative ? plugin.Add(current, endValue) : endValue;
            endValue = current;
            changeValue = plugin.Change(startValue, endValue, plugOptions);
            startupDone = true;
            setter(plugin.Evaluate(plugOptions, startValue, changeValue, 0f));
        }

        internal override void Apply(int loop, float time)
        {
            float t = duration > 0f ? time / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            float position = EaseCurve.Evaluate(easeType, t);
            if (loopType == LoopType.Incremental)
            {
                position += loop;
            }
            try
            {
                setter(plugin.Evaluate(plugOptions, startValue, changeValue, position));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                DoKill();
            }
        }
    }

    internal abstract class ValuePlugin<T1, T2, TPlugOptions>
    {
        public abstract T2 ToValue(T1 value);

        public abstract T2 Add(T2 a, T2 b);

        public abstract T2 Change(T2 from, T2 to, TPlugOptions options);

        public abstract T1 Evaluate(TPlugOptions options, T2 start, T2 change, float position);
    }

    internal sealed class FloatPlugin : ValuePlugin<float, float, FloatOptions>
    {
        public static readonly FloatPlugin Instance = new FloatPlugin();

        public override float ToValue(float value) { return value; }

        public override float Add(float a, float b) { return a + b; }

        public override float Change(float from, float to, FloatOptions options) { return to - from; }

        public override float Evaluate(FloatOptions options, float start, float change, float position)
        {
            float value = start + change * position;
            return options.snapping ? Mathf.Round(value) : value;
        }
    }

    internal sealed class IntPlugin : ValuePlugin<int, int, NoOptions>
    {
        public static readonly IntPlugin Instance = new IntPlugin();

        public override int ToValue(int value) { return value; }

        public override int Add(int a, int b) { return a + b; }

        public override int Change(int from, int to, NoOptions options) { return to - from; }

        public override int Evaluate(NoOptions options, int start, int change, float position)
        {
            return (int)Math.Round(start + change * (double)position);
        }
    }

    internal sealed class Vector2Plugin : ValuePlugin<Vector2, Vector2, VectorOptions>
    {
        public static readonly Vector2Plugin Instance = new Vector2Plugin();

        public override Vector2 ToValue(Vector2 value) { return value; }

        public override Vector2 Add(Vector2 a, Vector2 b) { return a + b; }

        public override Vector2 Change(Vector2 from, Vector2 to, VectorOptions options) { return to - from; }

        public override Vector2 Evaluate(VectorOptions options, Vector2 start, Vector2 change, float position)
        {
            Vector2 value = start + change * position;
            return options.snapping ? new Vector2(Mathf.Round(value.x), Mathf.Round(value.y)) : value;
        }
    }

    internal sealed class Vector3Plugin : ValuePlugin<Vector3, Vector3, VectorOptions>
    {
        public static readonly Vector3Plugin Instance = new Vector3Plugin();

        public override Vector3 ToValue(Vector3 value) { return value; }

        public override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }

        public override Vector3 Change(Vector3 from, Vector3 to, VectorOptions options) { return to - from; }

        public override Vector3 Evaluate(VectorOptions options, Vector3 start, Vector3 change, float position)
        {
            Vector3 value = start + change * position;
            return options.snapping ? new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z)) : value;
        }
    }

    // Rotations as euler angles; RotateMode.Fast turns each axis the short way round.
    internal sealed class RotationPlugin : ValuePlugin<Vector3, Vector3, QuaternionOptions>
    {
        public static readonly RotationPlugin Instance = new RotationPlugin();

        public override Vector3 ToValue(Vector3 value) { return value; }

        public override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }

        public override Vector3 Change(Vector3 from, Vector3 to, QuaternionOptions options)
        {
            Vector3 change = to - from;
            if (options.rotateMode == RotateMode.Fast)
            {
                change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
            }
            return change;
        }

        public override Vector3 Evaluate(QuaternionOptions options, Vector3 start, Vector3 change, float position)
        {
            return start + change * position;
        }

        private static float Shortest(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
            {
                angle -= 360f;
            }
            else if (angle < -180f)
            {
                angle += 360f;
            }
            return angle;
        }
    }

    internal sealed class ColorPlugin : ValuePlugin<Color, Color, ColorOptions>
    {
        public static readonly ColorPlugin Instance = new ColorPlugin();

        public override Color ToValue(Color value) { return value; }

        public override Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }

        public override Color Change(Color from, Color to, ColorOptions options)
        {
            return new Color(to.r - from.r, to.g - from.g, to.b - from.b, to.a - from.a);
        }

        public override Color Evaluate(ColorOptions options, Color start, Color change, float position)
        {
            return new Color(start.r + change.r * position, start.g + change.g * position, start.b + change.b * position, start.a + change.a * position);
        }
    }

    // Text written out letter by letter over the old text.
    internal sealed class StringPlugin : ValuePlugin<string, string, StringOptions>
    {
        public static readonly StringPlugin Instance = new StringPlugin();

        public override string ToValue(string value) { return value ?? string.Empty; }

        public override string Add(string a, string b) { return a + b; }

        public override string Change(string from, string to, StringOptions options) { return to; }

        public override string Evaluate(StringOptions options, string start, string change, float position)
        {
            // options.richTextEnabled is never read here, so rich-text tags are cut partway like
            // plain letters. DOTween, when it is true, writes each tag whole.
            int length = (int)Math.Round(change.Length * (double)Math.Min(Math.Max(position, 0f), 1f));
            return change.Substring(0, length) + (start.Length > length ? start.Substring(length) : string.Empty);
        }
    }
}
