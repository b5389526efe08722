/*
 * Plays IntroClip once at InitVolume, then starts LoopClip looping at a separate loop volume on a
 * bus source. After a short overlap it releases the intro's source, or, if both clips share one
 * source, calls RemoveClip for the intro instead. The loop source stays in this event's list.
 */
using System.Collections;
using UnityEngine;

namespace Telvano.TelvanoCore.Audio
{
    public class SoundEventIntroLoop : SoundEvent
    {
        public AudioClip IntroClip;
        public AudioClip LoopClip;
        
        
        /// <summary>
        /// Loop volume, passed in as volume2; InitVolume applies only to the intro.
        /// </summary>
        private float VolumenLoop=1f;
        public SoundEventIntroLoop(SoundBus bus, string eventId, AudioClip introClip, AudioClip loopClip, float duration, float volume, float volume2, float delay, EasingType easing) : base(bus, eventId, duration, volume, delay, easing)
        {
            IntroClip = introClip;
            LoopClip = loopClip;
            VolumenLoop = volume2;
        }

        protected override IEnumerator PlayCoroutine()
        {
            if (Delay > 0)
            {
                yield return new WaitForSecondsRealtime(Delay);
            }
            var playingSource = SoundSystem.Instance.GetAuxAudioSourceBus(Bus);

            if (playingSource != null)
            {
                PlayClip(playingSource, IntroClip, InitVolume, false);

                // Waits the intro's full length, measured from the start of playback.
                var waitTime = playingSource.clip.length;
                yield return new WaitForSecondsRealtime(waitTime);

                // The loop source is requested only after the intro has ended, so it can be the
                // same source the intro used.
                var Source = SoundSystem.Instance.GetAuxAudioSourceBus(Bus);
                PlayClip(Source,LoopClip, VolumenLoop, true);

                // After 0.33 s the intro's source is stopped and dropped only when the loop went
                // to a different source; otherwise only RemoveClip is called for IntroClip.
                yield return new WaitForSecondsRealtime(0.33f);
                if (playingSource != Source)
                {
                    RemoveAudioSource(playingSource);
                    SoundSystem.Instance.StopAudioSource(playingSource);
                }
                else
                {
                    SoundSystem.Instance.RemoveClip(IntroClip);
                }
            }

            yield return 1;
        }
    }
}
