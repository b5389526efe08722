/*
 * Plays clips picked from AudioClips one after another with overlapping cross-fades. After the
 * optional delay it fades the first clip in on a bus source. It then repeatedly waits until
 * FadeDuration before the current clip ends, starts a new clip on a second source, and ramps the
 * old one down while the new one comes up. Afterwards it stops the old source. The loop ends only
 * when no free source is available or the coroutine is stopped, for example by StopFadeOut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Telvano.TelvanoCore.Audio
{
    public class SoundEventCrossFadeLoop : SoundEvent
    {
        public List<AudioClip> AudioClips;

        public SoundEventCrossFadeLoop(SoundBus bus, string eventId, List<AudioClip> clips, float duration, float volume,
            float delay, EasingType easing) : base(bus, eventId, duration, volume, delay, easing)
        {
            AudioClips = clips;
        }

        protected override IEnumerator PlayCoroutine()
        {
            if (Delay > 0)
            {
                yield return new WaitForSecondsRealtime(Delay);
            }
            AudioClip previousClip = null;
            var playingSource = SoundSystem.Instance.GetAuxAudioSourceBus(Bus);
            // With no free source on the bus the coroutine ends here without playing anything.
            if (playingSource == null) yield break;

            // The clip starts at volume 0 and does not loop; the fade below raises it, and clips
            // are chained by hand instead of looping.
            PlayClip(playingSource, SoundSystem.Instance.GetRandomClip(AudioClips, previousClip), 0, false);

            var timeStartFade = Time.unscaledTime;
            var fadeDelta = 0f;
            while (fadeDelta < 1f)
            {
                playingSource.volume = RMath.EasedLerp(0, InitVolume, fadeDelta, Easing) * VolumeScalar;

                // fadeDelta is updated after the write, so the last step stays below InitVolume
                // and the line after the loop sets the full level; with FadeDuration 2, a frame
                // 0.5 s in gives 0.25.
                fadeDelta = (Time.unscaledTime - timeStartFade) / FadeDuration;
                yield return 1;
            }

            playingSource.volume = InitVolume * VolumeScalar;


            while (true)
            {
                // Counts from the clip's current playback time: a 30 s clip at time 1 s with
                // FadeDuration 2 waits 27 s, so the cross-fade ends as the clip does.
                var waitTime = playingSource.clip.length - playingSource.time - FadeDuration;
                yield return new WaitForSecondsRealtime(waitTime);

                var waitSource = SoundSystem.Instance.GetAuxAudioSourceBus(Bus);

                if (waitSource == null)
                {

                    Debugging.Debugger.Log("SOUND", "NO FREE AUDIOSOURCE FOR " + EventID);
                    yield break;
                }

                // The clip now playing is passed to GetRandomClip as the previous one.
                var clip = SoundSystem.Instance.GetRandomClip(AudioClips, playingSource.clip);
                PlayClip(waitSource, clip, 0, false);
                previousClip = waitSource.clip;

                timeStartFade = Time.unscaledTime;
                fadeDelta = 0f;
                while (fadeDelta < 1f)
                {
                    // The old source ramps from InitVolume to 0 while the new one ramps from 0 to
                    // InitVolume, both with the event's Easing and VolumeScalar.
                    playingSource.volume = RMath.EasedLerp(InitVolume, 0, fadeDelta, Easing) * VolumeScalar;

                    waitSource.volume = RMath.EasedLerp(0, InitVolume, fadeDelta, Easing) * VolumeScalar;
                    fadeDelta = (Time.unscaledTime - timeStartFade) / FadeDuration;
                    yield return 1;
                }

                waitSource.volume = InitVolume * VolumeScalar;
                // Final levels are written here because the last fade step stops short of 1; the
                // old source is then stopped and dropped from this event's list, and the new one
                // becomes current.
                playingSource.volume = 0;
                SoundSystem.Instance.StopAudioSource(playingSource);
                RemoveAudioSource(playingSource);
                playingSource = waitSource;
            }
        }
    }
}
