// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence, run on the engine's clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;
        public TweenCallback onPlay;
        public TweenCallback onPause;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        public TweenCallback onKill;

        internal TweenCallback onStart;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool isRelative;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal bool active = true;
        internal bool isPlaying = true;
        internal Sequence sequenceParent;
        internal bool startupDone;
        internal float elapsed;

        private bool started;
        private float elapsedDelay;
        private int completedLoops;
        private bool isComplete;

        internal float FullDuration
        {
            get { return delay + duration * (loops < 0 ? 1 : loops); }
        }

        // Captures the start values (once, when the tween first plays).
        internal virtual void Startup()
        {
        }

        // Sets the tween's value for the given loop and the time within that loop.
        internal abstract void Apply(int loop, float time);

        internal void Update(float deltaTime)
        {
            if (!isPlaying)
            {
                return;
            }
            UnityEngine.Object unityTarget = target as UnityEngine.Object;
            if (target is UnityEngine.Object && unityTarget == null)
            {
                DoKill();
                return;
            }
            deltaTime *= timeScale;
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay)
                {
                    return;
                }
                deltaTime = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            Goto(elapsed + deltaTime);
        }

        // Sends a tween held by a sequence to a time that counts its delay.
        internal void GotoWithDelay(float time)
        {
            if (time < delay)
            {
                if (!started)
                {
                    return;
                }
                time = delay;
            }
            Goto(time - delay);
        }

        // Sends the tween to the given time after its delay and fires the callbacks it reaches.
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                if (!startupDone)
                {
                    startupDone = true;
                    Startup();
                }
                Call(onStart);
                Call(onPlay);
            }
            elapsed = time;
            int loop = 0;
            float loopTime = duration;
            if (duration > 0f)
            {
                loop = (int)(time / duration);
                loopTime = time - loop * duration;
            }
            bool complete = loops >= 0 && (duration <= 0f || loop >= loops);
            if (complete)
            {
                loop = loops - 1;
                loopTime = duration;
            }
            Apply(loop, loopTime);
            if (!active)
            {
                return;
            }
            Call(onUpdate);
            int done = complete ? loops : loop;
            if (done < completedLoops)
            {
                completedLoops = done;
            }
            while (completedLoops < done)
            {
                completedLoops++;
                Call(onStepComplete);
            }
            if (!complete)
            {
                isComplete = false;
            }
            else if (!isComplete)
            {
                isComplete = true;
                Call(onComplete);
                if (autoKill && sequenceParent == null)
                {
                    DoKill();
                }
            }
        }

        internal void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal void DoKill()
        {
            if (!active)
            {
                return;
            }
            active = false;
            isPlaying = false;
            Call(onKill);
            OnKilled();
        }

        internal virtual void OnKilled()
        {
        }

        internal void DoComplete()
        {
            if (!active || loops < 0)
            {
                return;
            }
            elapsedDelay = delay;
            Goto(duration * loops);
        }

        internal void DoPause()
        {
            if (active && isPlaying)
            {
                isPlaying = false;
                Call(onPause);
            }
        }

        internal void DoPlay()
        {
            if (active && !isPlaying)
            {
                isPlaying = true;
                if (started)
                {
                    Call(onPlay);
                }
            }
        }

        /// <summary>
        /// Fires no rewind callback, since this stub's Tween has no onRewind. DOTween's Rewind
        /// calls the tween's OnRewind callback.
        /// </summary>
        internal void DoRewind(bool includeDelay)
        {
            if (!active)
            {
                return;
            }
            if (started)
            {
                Goto(0f);
            }
            isPlaying = false;
            completedLoops = 0;
            isComplete = false;
            if (includeDelay)
            {
                elapsedDelay = 0f;
            }
        }

        internal void DoRestart(bool includeDelay)
        {
            DoRewind(includeDelay);
            DoPlay();
        }
    }

    public abstract class Tweener : Tween
    {
        // Makes the tween run from the given value to the current one, and sends the target there at once.
        internal abstract void ApplyFrom(bool relative);
    }

    public sealed class Sequence : Tween
    {
        private class Item
        {
            public float position;
            public Tween tween;
            public TweenCallback callback;
            public float lastTime = -1f;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastInsertPosition;
        private int lastLoop = -1;
        private float lastTime = -1f;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal void Insert(float position, Tween tween, bool first = false)
        {
            tween.sequenceParent = this;
            Item item = new Item { position = position, tween = tween };
            if (first)
            {
                items.Insert(0, item);
            }
            else
            {
                items.Add(item);
            }
            lastInsertPosition = position;
            duration = Math.Max(duration, position + tween.FullDuration);
        }

        internal void InsertCallback(float position, TweenCallback callback, bool first = false)
        {
            Item item = new Item { position = position, callback = callback };
            if (first)
            {
                items.Insert(0, item);
            }
            else
            {
                items.Add(item);
            }
            duration = Math.Max(duration, position);
        }

        internal void Join(Tween tween)
        {
            Insert(lastInsertPosition, tween);
        }

        internal void Shift(float time)
        {
            foreach (Item item in items)
            {
                item.position += time;
            }
            duration += time;
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        /// <summary>
        /// Never reads easeType, so an ease set on a sequence has no effect here. DOTween applies a
        /// sequence's ease across its whole timeline.
        /// </summary>
        internal override void Apply(int loop, float time)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                time = duration - time;
            }
            if (loop != lastLoop)
            {
                if (lastLoop >= 0 && loopType != LoopType.Yoyo)
                {
                    GotoItems(0f, false);
                    lastTime = -1f;
                }
                lastLoop = loop;
            }
            GotoItems(time, time >= lastTime);
            lastTime = time;
        }

        private void GotoItems(float time, bool forward)
        {
            int count = items.Count;
            for (int n = 0; n < count; n++)
            {
                Item item = items[forward ? n : count - 1 - n];
                if (item.callback != null)
                {
                    if (forward && item.position > lastTime && item.position <= time)
                    {
                        Call(item.callback);
                    }
                    continue;
                }
                if (!item.tween.active)
                {
                    continue;
                }
                float local = Math.Min(Math.Max(time - item.position, 0f), item.tween.FullDuration);
                if (local == item.lastTime || (time < item.position && item.lastTime < 0f))
                {
                    continue;
                }
                item.lastTime = local;
                item.tween.GotoWithDelay(local);
            }
        }

        internal override void OnKilled()
        {
            foreach (Item item in items)
            {
                if (item.tween != null)
                {
                    item.tween.DoKill();
                }
            }
        }
    }
}
