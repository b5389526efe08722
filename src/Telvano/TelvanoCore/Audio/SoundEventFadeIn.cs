/*
 * Plays one clip on a bus source, fading it in from silence to InitVolume over FadeDuration. A
 * looping clip keeps playing after the fade. A one-shot clip is stopped, and its event removed
 * from SoundSystemHelper, once its remaining time has passed.
 */
using System.Collections;
using Telvano.TelvanoCore.Audio.Internal;
using UnityEngine;

namespace Telvano.TelvanoCore.Audio
{
    public class SoundEventFadeIn : SoundEvent
    {
        public AudioClip AudioClip;
        public bool Loop;

        public SoundEventFadeIn(SoundBus bus, string eventId, AudioClip clip, bool loop, float duration, float volume,
            float delay, EasingType easing) : base(bus, eventId, duration, volume, delay,
            easing)
        {
            Loop = loop;
            AudioClip = clip;
        }

        protected override IEnumerator PlayCoroutine()
        {
            yield return new WaitForSecondsRealtime(Delay);
            var playingSource = SoundSystem.Instance.GetAuxAudioSourceBus(Bus);

            if (playingSource != null)
            {
                PlayClip(playingSource, AudioClip, 0, Loop);


                var timeStartFade = Time.unscaledTime;
                var fadeDelta = 0f;
                // The fade also ends early if the source stops playing, as a one-shot clip shorter
                // than FadeDuration would.
                while (fadeDelta < 1f && playingSource.isPlaying == true)
                {
                    playingSource.volume = RMath.EasedLerp(0f, InitVolume, fadeDelta, Easing) * VolumeScalar;
                    fadeDelta = (Time.unscaledTime - timeStartFade) / FadeDuration;
                    yield return 1;
                }
                // The fade's last step stops short of 1, so the full level is set here.
                playingSource.volume = InitVolume * VolumeScalar;

                if (Loop == false)
                {
                    // Counts from the end of the fade: a 10 s clip with FadeDuration 1 waits 9 s
                    // after the 1 s fade, matching the clip's length.
                    var waitTime = playingSource.clip.length - FadeDuration;
                    yield return new WaitForSecondsRealtime(waitTime);
                    SoundSystem.Instance.StopAudioSource(playingSource);
                    SoundSystemHelper.Instance.RemoveEvent(EventID);
                }
            }

            yield return 1;
        }
    }
}
