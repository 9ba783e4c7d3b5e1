// Stand-in for the HOTween tweening library: HOTween.To moves the named property or field of its
// target to the end value over simulated time, then runs OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public delegate void TweenDelegate();

    public class TweenParms
    {
        internal string property;
        internal Vector3 value;
        internal bool relative;
        internal TweenDelegate onComplete;

        /// <summary>
        /// Only a Vector3 end value is taken here, and To casts the member's current value to
        /// Vector3; HOTween's Prop takes any object as the end value.
        /// </summary>
        public TweenParms Prop(string propertyName, Vector3 endValue, bool isRelative)
        {
            property = propertyName;
            value = endValue;
            relative = isRelative;
            return this;
        }
        public TweenParms OnComplete(TweenDelegate callback) { onComplete = callback; return this; }
    }

    public class Tweener
    {
        internal object target;
        internal MemberInfo member;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal TweenDelegate onComplete;
        public bool isComplete { get; internal set; }
        public void Kill() { HOTween.tweens.Remove(this); }

        internal void Set(Vector3 v)
        {
            if (member is PropertyInfo p) p.SetValue(target, v); else ((FieldInfo)member).SetValue(target, v);
        }
    }

    public static class HOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        static HOTween()
        {
            Engine.services.Add(Update);
            Engine.resets.Add(tweens.Clear);
        }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MemberInfo member = (MemberInfo)target.GetType().GetProperty(parms.property, any) ?? target.GetType().GetField(parms.property, any);
            Vector3 start = (Vector3)(member is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)member).GetValue(target));
            var tween = new Tweener
            {
                target = target, member = member, from = start, duration = duration, onComplete = parms.onComplete,
                to = parms.relative ? start + parms.value : parms.value
            };
            tweens.Add(tween);
            return tween;
        }

        static void Update()
        {
            foreach (Tweener t in tweens.ToList())
            {
                t.elapsed += Time.deltaTime;
                float f = t.duration > 0f ? Mathf.Clamp01(t.elapsed / t.duration) : 1f;
                // Values move linearly here; HOTween applies the tween's ease type, which
                // TweenParms in this stub has no way to set.
                t.Set(Vector3.Lerp(t.from, t.to, f));
                if (f < 1f) continue;
                t.isComplete = true;
                tweens.Remove(t);
                if (t.onComplete != null) t.onComplete();
            }
        }
    }
}
