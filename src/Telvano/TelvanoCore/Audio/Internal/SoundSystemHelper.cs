/*
 * A lazily created singleton that keeps sound events by EventID and fades AudioSources. Each fade
 * runs as a coroutine on SoundSystem.Instance, so that component must exist. The coroutine waits
 * in unscaled real time, eases the volume each frame through RMath.EasedLerp, and stops the source
 * through SoundSystem when the target is silence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Telvano.TelvanoCore.Audio.Internal
{
    public class SoundSystemHelper
    {
        public Dictionary<string, SoundEvent> Events = new Dictionary<string, SoundEvent>();

        private static SoundSystemHelper m_instance;

        public static SoundSystemHelper Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new SoundSystemHelper();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Registers the event under its EventID, so that it can remove itself when it ends, and
        /// plays it.
        /// </summary>
        public void PlayEvent(SoundEvent soundEvent)
        {
            // An event with the same ID replaces the earlier entry, and the earlier event is not
            // stopped here.
            Events[soundEvent.EventID] = soundEvent;
            soundEvent.Play();
        }

        public void RemoveEvent(string eventId)
        {
            Events.Remove(eventId);
        }

        /// <summary>
        /// After delay, eases the volume to targetVolume over duration; a target of 0 stops the
        /// source.
        /// </summary>
        public Coroutine FadeAudioSource(AudioSource source, float duration, float delay, float targetVolume, EasingType easing)
        {
            return SoundSystem.Instance.StartCoroutine(Fade(source, duration, delay, targetVolume, easing));
        }

        private IEnumerator Fade(AudioSource source, float duration, float delay, float targetVolume, EasingType easing)
        {
            if (delay > 0)
            {
                yield return new WaitForSecondsRealtime(delay);
            }

            // The fade starts from the volume at the end of the delay, not the volume when it was
            // called.
            var initVolume = source.volume;
            var timeStartFade = Time.unscaledTime;
            var fadeDelta = 0f;
            while (fadeDelta < 1f)
            {
                source.volume = RMath.EasedLerp(initVolume, targetVolume, fadeDelta, easing);
                // Progress is updated after the volume is set, so each frame applies the previous
                // frame's progress. With duration 2 and 0.5 s elapsed, fadeDelta is 0.25. A
                // duration of 0 gives infinity or NaN, and either one ends the loop.
                fadeDelta = (Time.unscaledTime - timeStartFade) / duration;
                yield return 1;
            }

            // Sets the exact target, because the last eased value lags one frame behind.
            source.volume = targetVolume;
            // Uses exact comparison, so only a target of exactly 0 stops the source and removes
            // its clip from the playing map.
            if (targetVolume == 0f)
            {
                SoundSystem.Instance.StopAudioSource(source);
            }
        }
    }
}
