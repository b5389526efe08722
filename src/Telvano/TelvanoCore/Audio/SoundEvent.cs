/*
 * Base for timed sound playback. Play starts a subclass's PlayCoroutine on SoundSystem's coroutine
 * host. PlayClip starts each clip, adds its source to this event's list and registers it with
 * SoundSystem. That list lets VolumeScalar rescale every active source and lets StopFadeOut fade
 * each one to silence before SoundSystemHelper removes the event by EventID.
 */
using System.Collections;
using System.Collections.Generic;
using Telvano.Debugging;
using Telvano.TelvanoCore.Audio.Internal;
using UnityEngine;

namespace Telvano.TelvanoCore.Audio
{
    public abstract class SoundEvent
    {
        public SoundBus Bus;
        public string EventID;

        /// <summary>
        /// Handle of the running PlayCoroutine; StopFadeOut stops it so the subclass sequence
        /// starts no new clips during the fade-out.
        /// </summary>
        public Coroutine EventCoroutine;
        /// <summary>
        /// Coroutines started by StopFadeOut: one fade per source plus the removal timer; set back
        /// to null once removal runs.
        /// </summary>
        public List<Coroutine> StopCoroutine;
        public float FadeDuration;
        public float Delay;
        public float InitVolume;
        public EasingType Easing;

        public List<AudioSource> CurrentAudioSources = new List<AudioSource>();

        /// <summary>
        /// Multiplier on top of InitVolume; 1 leaves volumes unchanged.
        /// </summary>
        private float volumeScalar = 1f;

        public SoundEvent(SoundBus bus, string eventId, float duration, float volume, float delay, EasingType easing)
        {
            Bus = bus;
            EventID = eventId;
            FadeDuration = duration;
            Delay = delay;
            InitVolume = volume;
            Easing = easing;
        }

        public float VolumeScalar
        {
            get => volumeScalar;
            set
            {
                // Every current source is set to InitVolume times scalar (0.8 and 0.5 give 0.4),
                // replacing any fade level until a fade loop writes again.
                volumeScalar = value;
                foreach (var audioSource in CurrentAudioSources)
                {
                    audioSource.volume = InitVolume * volumeScalar;
                }
            }
        }

        public void AddAudioSource(AudioSource audioSource)
        {
            CurrentAudioSources.Add(audioSource);
        }

        public void RemoveAudioSource(AudioSource audioSource)
        {
            // Removes only the first matching entry; a source not in the list is ignored.
            CurrentAudioSources.Remove(audioSource);
        }

        public void StopFadeOut(float fadeDuration = 1f)
        {
            Debugger.Log("SOUND", EventID + " StopFadeOut event.");

            if (EventCoroutine != null)
            {
                SoundSystem.Instance.StopCoroutine(EventCoroutine);
            }

            StopCoroutine = new List<Coroutine>();

            foreach (var audioSource in CurrentAudioSources)
            {
                // Each source fades to 0 over fadeDuration with SinIn easing, whatever the event's
                // own Easing is.
                StopCoroutine.Add(SoundSystemHelper.Instance.FadeAudioSource(audioSource, fadeDuration, 0f, 0f,
                    EasingType.SinIn));
            }

            // The removal timer matches fadeDuration, so the event stays registered until the
            // fades have had their full time.
            StopCoroutine.Add(SoundSystem.Instance.StartCoroutine(DestroyAfterTime(fadeDuration)));
        }



        IEnumerator DestroyAfterTime(float time)
        {
            yield return new WaitForSecondsRealtime(time);
            StopCoroutine = null;
            SoundSystemHelper.Instance.RemoveEvent(EventID);
        }

        protected abstract IEnumerator PlayCoroutine();

        public void Play()
        {
            // The handle kept here is the one StopFadeOut stops.
            EventCoroutine = SoundSystem.Instance.StartCoroutine(PlayCoroutine());
        }

        protected void PlayClip(AudioSource source, AudioClip clip, float volume, bool loop)
        {
            source.clip = clip;
            // The volume passed in is scaled by VolumeScalar at the start; subclasses that fade in
            // afterwards pass 0.
            source.volume = volume * VolumeScalar;
            source.loop = loop;
            source.Play();
            // Adding the source here is what lets VolumeScalar and StopFadeOut reach it later.
            AddAudioSource(source);
            SoundSystem.Instance.AddToPlayingMap(clip, source);
        }
    }
}
