/*
 * Base MonoBehaviour for coroutine-driven tweens. Subclasses implement Init, GoTo and Animation.
 * The base starts Animation with the configured Duration and Delay through Play, and halts it
 * through Stop.
 */
using System.Collections;
using UnityEngine;

namespace Telvano.RTween
{
    public abstract class RTweenBase : MonoBehaviour
    {
        public float Delay;
        public float Duration = 1f;
        /// <summary>
        /// Starting progress from 0 to 1; subclasses apply it only on the first run, before sw is
        /// set.
        /// </summary>
        [Range(0f, 1f)] 
        public float InitDelta;
        public bool playOnInit = true;
        public bool StartIsInit;
        public bool UnscaledTime = true;

        public EasingType EasingFunction;
        [HideInInspector] public AnimationCurve CustomCurve;

        /// <summary>
        /// Current eased progress, where 0 is From and 1 is To; the next Animation run starts from
        /// this value.
        /// </summary>
        [HideInInspector] public float delta;
        [HideInInspector] public bool isPlaying;
        public bool loop;
        [HideInInspector] public bool reversing;

        [HideInInspector] public bool sw;

        protected void OnEnable()
        {
            // With StartIsInit off, Init must be called from elsewhere before the tween is set up.
            if (StartIsInit) Init();
        }

        protected void OnDisable()
        {
        }

        public void Play(bool reverse = false)
        {
            StartCoroutine(Animation(Duration, reverse, Delay));
        }

        public void Stop()
        {
            // Halts every coroutine on this component, including a looping restart, and leaves the
            // target at its current value.
            StopAllCoroutines();
        }

        public abstract void GoTo(float delta);
        public abstract IEnumerator Animation(float time, bool reverse = false, float delay = 0f);

        public abstract void Init();
    }
}
