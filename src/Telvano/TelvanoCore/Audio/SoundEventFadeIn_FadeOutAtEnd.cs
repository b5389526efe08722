/*
 * Plays one non-looping clip with a fade-in at the start and a fade-out at the end, each lasting
 * FadeDuration. It then stops the source and removes the event from SoundSystemHelper.
 */
using System.Collections;
using Telvano.TelvanoCore.Audio.Internal;
using UnityEngine;

namespace Telvano.TelvanoCore.Audio
{
    public class SoundEventFadeIn_FadeOutAtEnd : SoundEvent
    {
        public AudioClip AudioClip;
        public SoundEventFadeIn_FadeOutAtEnd(SoundBus bus, string eventId, AudioClip clip, float duration, float volume, float delay, EasingType easing) : base(bus, eventId, duration, volume, delay, easing)
        {
            AudioClip = clip;
        }

        protected override IEnumerator PlayCoroutine()
        {
            yield return new WaitForSecondsRealtime(Delay);
            var playingSource = SoundSystem.Instance.GetAuxAudioSourceBus(Bus);
            if (playingSource != null)
            {
                // The clip starts at volume 0, and the loop below raises it to InitVolume times
                // VolumeScalar.
                PlayClip(playingSource, AudioClip, 0, false);

                
                var timeStartFade = Time.unscaledTime;
                var fadeDelta = 0f;
                while (fadeDelta < 1f)
                {
                    playingSource.volume = RMath.EasedLerp(0f, InitVolume, fadeDelta, Easing) * VolumeScalar;
                    fadeDelta = (Time.unscaledTime - timeStartFade) / FadeDuration;
                    yield return 1;
                }
                playingSource.volume = InitVolume * VolumeScalar;
                // The hold leaves room for both fades: a 10 s clip with FadeDuration 1 holds 8 s,
                // so 1 s in, 8 s held and 1 s out end with the clip.
                var waitTime = playingSource.clip.length - 2 * FadeDuration;
                yield return new WaitForSecondsRealtime(waitTime);
                
                timeStartFade = Time.unscaledTime;
                fadeDelta = 0f;
                while (fadeDelta < 1f)
                {
                    playingSource.volume = RMath.EasedLerp(InitVolume, 0f, fadeDelta, Easing)*VolumeScalar;
                    fadeDelta = (Time.unscaledTime - timeStartFade) / FadeDuration;
                    yield return 1;
                }

                
                // The fade's last step leaves the volume slightly above 0, so it is zeroed before
                // the source is stopped.
                playingSource.volume = 0;
                SoundSystem.Instance.StopAudioSource(playingSource);
                SoundSystemHelper.Instance.RemoveEvent(EventID);
            }

            yield return 1;
        }
    }
}
