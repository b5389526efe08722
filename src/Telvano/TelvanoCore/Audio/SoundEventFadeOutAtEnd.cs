/*
 * Plays one clip at InitVolume and fades it out over its final FadeDuration. It then stops the
 * source and removes the event from SoundSystemHelper.
 */
using System.Collections;
using Telvano.TelvanoCore.Audio.Internal;
using UnityEngine;

namespace Telvano.TelvanoCore.Audio
{
    public class SoundEventFadeOutAtEnd : SoundEvent
    {
        public AudioClip AudioClip;
        public SoundEventFadeOutAtEnd(SoundBus bus, string eventId, AudioClip clip, float duration, float volume, float delay, EasingType easing) : base(bus, eventId, duration, volume, delay, easing)
        {
            AudioClip = clip;
        }

        protected override IEnumerator PlayCoroutine()
        {
            if (Delay > 0)
            {
                yield return new WaitForSecondsRealtime(Delay);
            }
            var playingSource = SoundSystem.Instance.GetAuxAudioSourceBus(Bus);
            // Logs the chosen source's instance id, or 0 when the bus had none free.
            Debug.Log(EventID + "FadeOutAudioSource " + (playingSource != null ? playingSource.GetInstanceID() : 0));
            if (playingSource != null)
            {
                // PlayClip scales InitVolume by VolumeScalar, so the start level matches where the
                // fade below begins.
                PlayClip(playingSource, AudioClip, InitVolume, false);

                // For a 5 s clip with FadeDuration 0.5 it waits 4.5 s, then fades over the last
                // 0.5 s.
                var waitTime = playingSource.clip.length - FadeDuration;
                yield return new WaitForSecondsRealtime(waitTime);

                var timeStartFade = Time.unscaledTime;
                var fadeDelta = 0f;
                // The isPlaying check ends the fade if the clip runs out first.
                while (fadeDelta < 1f && playingSource.isPlaying == true)
                {
                    playingSource.volume = RMath.EasedLerp(InitVolume, 0, fadeDelta, Easing) * VolumeScalar;
                    fadeDelta = (Time.unscaledTime - timeStartFade) / FadeDuration;
                    yield return 1;
                }

                playingSource.volume = 0;
                SoundSystem.Instance.StopAudioSource(playingSource);
                SoundSystemHelper.Instance.RemoveEvent(EventID);
            }
            
            
            yield return 1;

        }
    }
}
