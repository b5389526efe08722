/*
 * Tests sound events played through SoundSystemHelper against a SoundSystem that hands out
 * AudioSources per bus. Clip makes clips at 1000 samples per second, so a clip's length in seconds
 * is exact. The host clock is advanced with RunSeconds, and volumes, playing states and the
 * helper's Events table are checked at points through each fade. OccupyMusicSources takes Music
 * sources and plays long clips on them so the bus can be run out of free sources. IsPlaying treats
 * an event as live while its id is a key in Events.
 */
using System.Collections.Generic;
using Telvano;
using Telvano.TelvanoCore.Audio;
using Telvano.TelvanoCore.Audio.Internal;
using UnityEngine;
using Xunit;

public class SoundEventTests : SceneTest
{
    readonly SoundSystem m_system;

    public SoundEventTests()
    {
        m_system = new GameObject("SoundSystem").AddComponent<SoundSystem>();
    }

    static AudioClip Clip(string name, float seconds)
    {
        // Length is seconds times 1000 samples at 1000 Hz, so Clip("coin", 2f) lasts two seconds.
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    void OccupyMusicSources(int count)
    {
        for (int i = 0; i < count; i++)
        {
            AudioSource busy = m_system.GetAuxAudioSourceBus(SoundBus.Music);
            busy.clip = Clip("busy", 5f);
            busy.Play();
        }
    }

    static bool IsPlaying(string eventId)
    {
        return SoundSystemHelper.Instance.Events.ContainsKey(eventId);
    }

    [Fact]
    public void FadeIn_ReachesInitVolume_OneShotStopsAndLeavesEvents()
    {
        var oneShot = new SoundEventFadeIn(SoundBus.Sfx, "coin", Clip("coin", 2f), false, 0.5f, 0.8f, 0f, EasingType.Linear);
        var looping = new SoundEventFadeIn(SoundBus.Music, "theme", Clip("theme", 2f), true, 0.5f, 0.8f, 0f, EasingType.Linear);
        SoundSystemHelper.Instance.PlayEvent(oneShot);
        SoundSystemHelper.Instance.PlayEvent(looping);

        Host.RunSeconds(0.25f);
        // A linear fade to 0.8 over 0.5 s is about 0.4 at 0.25 s; the range allows for frame
        // steps.
        Assert.InRange(oneShot.CurrentAudioSources[0].volume, 0.3f, 0.5f);
        Host.RunSeconds(0.5f);
        Assert.Equal(0.8f, oneShot.CurrentAudioSources[0].volume, 1);
        Assert.True(IsPlaying("coin"));
        // At 2.25 s the two-second one-shot has ended and its id has left Events, while the
        // looping event keeps playing.
        Host.RunSeconds(1.5f);

        Assert.False(oneShot.CurrentAudioSources[0].isPlaying);
        Assert.False(IsPlaying("coin"));
        Assert.True(looping.CurrentAudioSources[0].isPlaying);
        Assert.True(IsPlaying("theme"));
    }

    [Fact]
    public void FadeInFadeOutAtEnd_RisesThenFallsToZeroAndEnds()
    {
        var soundEvent = new SoundEventFadeIn_FadeOutAtEnd(SoundBus.Sfx, "wave", Clip("wave", 2f), 0.5f, 1f, 0f, EasingType.Linear);
        SoundSystemHelper.Instance.PlayEvent(soundEvent);

        Host.RunSeconds(1f);
        AudioSource source = soundEvent.CurrentAudioSources[0];
        Assert.Equal(1f, source.volume, 1);
        // At 1.75 s, within the last 0.5 s of the two-second clip, the fade-out has begun but the
        // source still plays.
        Host.RunSeconds(0.75f);
        Assert.True(source.isPlaying);
        Assert.InRange(source.volume, 0.2f, 0.8f);
        Host.RunSeconds(0.5f);

        // At 2.25 s the clip has ended, so the volume is 0, the source has stopped and the event
        // has been removed.
        Assert.Equal(0f, source.volume);
        Assert.False(source.isPlaying);
        Assert.False(IsPlaying("wave"));
    }

    [Fact]
    public void FadeOutAtEnd_PlaysAtInitVolumeThenFadesAndEnds()
    {
        var soundEvent = new SoundEventFadeOutAtEnd(SoundBus.Sfx, "bell", Clip("bell", 2f), 0.5f, 0.6f, 0f, EasingType.Linear);
        SoundSystemHelper.Instance.PlayEvent(soundEvent);
        AudioSource source = soundEvent.CurrentAudioSources[0];

        Host.RunSeconds(1f);
        // This event has no fade-in, so the volume sits at 0.6 until the end fade begins.
        Assert.Equal(0.6f, source.volume);
        Host.RunSeconds(0.75f);
        Assert.InRange(source.volume, 0.1f, 0.5f);
        Host.RunSeconds(0.5f);

        Assert.Equal(0f, source.volume);
        Assert.False(IsPlaying("bell"));
    }

    [Fact]
    public void IntroLoop_PlaysTheLoopClipLoopingAfterTheIntro()
    {
        AudioClip intro = Clip("intro", 1f), loop = Clip("loop", 2f);
        var soundEvent = new SoundEventIntroLoop(SoundBus.Music, "music", intro, loop, 0.5f, 1f, 0.5f, 0.5f, EasingType.Linear);
        SoundSystemHelper.Instance.PlayEvent(soundEvent);
        Host.RunSeconds(0.25f);
        // The event waits its delay, so no source is taken yet at 0.25 s; by 0.75 s the intro
        // plays.
        Assert.Empty(soundEvent.CurrentAudioSources);
        Host.RunSeconds(0.5f);
        AudioSource first = soundEvent.CurrentAudioSources[0];
        Assert.Same(intro, first.clip);

        Host.RunSeconds(1.5f);
        Host.RunSeconds(3f);

        AudioSource source = soundEvent.CurrentAudioSources[soundEvent.CurrentAudioSources.Count - 1];
        Assert.Same(loop, source.clip);
        Assert.True(source.loop);
        Assert.Equal(0.5f, source.volume);
        Assert.True(source.isPlaying);
        // The loop clip may play on the same source or on a new one; either way the intro source
        // is not still playing beside it.
        Assert.True(first == source || !first.isPlaying);
    }

    [Fact]
    public void CrossFadeLoop_NextClipFadesInOnAnotherSourceAsTheFirstFadesOut()
    {
        AudioClip a = Clip("a", 2f), b = Clip("b", 2f);
        var soundEvent = new SoundEventCrossFadeLoop(SoundBus.Music, "ambient", new List<AudioClip> { a, b }, 0.5f, 1f, 0f, EasingType.Linear);
        // VolumeScalar multiplies the target volume, so 1 times 0.5 gives 0.5.
        soundEvent.VolumeScalar = 0.5f;
        SoundSystemHelper.Instance.PlayEvent(soundEvent);
        AudioSource first = soundEvent.CurrentAudioSources[0];

        Host.RunSeconds(1f);
        Assert.Equal(0.5f, first.volume);
        Host.RunSeconds(0.75f);
        // At 1.75 s, inside the last 0.5 s of the first clip, the other clip starts on a second
        // source and fades in while the first fades out.
        AudioSource second = soundEvent.CurrentAudioSources[1];
        Assert.NotSame(first, second);
        Assert.True(second.isPlaying);
        Assert.NotSame(first.clip, second.clip);
        Assert.InRange(first.volume, 0.05f, 0.45f);
        Host.RunSeconds(0.5f);

        Assert.False(first.isPlaying);
        Assert.Equal(0f, first.volume);
        Assert.Equal(0.5f, second.volume);
        // Once the crossfade ends, the first source is stopped at 0 and dropped from
        // CurrentAudioSources.
        Assert.Equal(new[] { second }, soundEvent.CurrentAudioSources);
    }

    [Fact]
    public void CrossFadeLoop_WaitsItsDelay_AndStopsCrossFadingWhenNoSourceIsFree()
    {
        var soundEvent = new SoundEventCrossFadeLoop(SoundBus.Music, "ambient", new List<AudioClip> { Clip("a", 1f), Clip("b", 1f) }, 0.25f, 1f, 0.5f, EasingType.Linear);
        SoundSystemHelper.Instance.PlayEvent(soundEvent);
        Host.RunSeconds(0.25f);
        Assert.Empty(soundEvent.CurrentAudioSources);
        // This leaves exactly one Music source free: the event takes it after its delay, and with
        // none left no second source joins, so only one remains.
        OccupyMusicSources(m_system.MusicAudioSources - 1);
        Host.RunSeconds(1.5f);

        Assert.Single(soundEvent.CurrentAudioSources);
        OccupyMusicSources(1);
        // Starting a new event with the Music bus full has no assertion, so this step only
        // requires that the call does not throw.
        SoundSystemHelper.Instance.PlayEvent(new SoundEventCrossFadeLoop(SoundBus.Music, "late", new List<AudioClip> { Clip("c", 1f) }, 0.25f, 1f, 0f, EasingType.Linear));
    }

    [Fact]
    public void VolumeScalar_ScalesThenStopFadeOut_SilencesStopsAndRemoves()
    {
        var soundEvent = new SoundEventFadeIn(SoundBus.Music, "theme", Clip("theme", 2f), true, 0.5f, 0.8f, 0f, EasingType.Linear);
        SoundSystemHelper.Instance.PlayEvent(soundEvent);
        Host.RunSeconds(1f);
        AudioSource source = soundEvent.CurrentAudioSources[0];

        soundEvent.VolumeScalar = 0.5f;
        // 0.8 times 0.5 gives 0.4, applied to the source straight away.
        Assert.Equal(0.4f, source.volume, 3);
        soundEvent.StopFadeOut(0.5f);
        Host.RunSeconds(0.25f);
        Assert.InRange(source.volume, 0.05f, 0.35f);
        // Halfway through the 0.5 s stop fade the volume is about 0.2 and the id is still in
        // Events; by 0.6 s the source is silent, stopped and removed.
        Assert.True(IsPlaying("theme"));
        Host.RunSeconds(0.35f);

        Assert.Equal(0f, source.volume);
        Assert.False(source.isPlaying);
        Assert.False(IsPlaying("theme"));
    }

    [Fact]
    public void SoundSystem_NoFreeSourceGivesNull_RandomClipAvoidsPrevious()
    {
        AudioClip a = Clip("a", 1f), b = Clip("b", 1f);
        for (int i = 0; i < m_system.SfxAudioSources; i++)
        {
            // Playing each Sfx source marks it as taken, so the next Sfx request returns null
            // while Music still draws from its own pool.
            m_system.GetAuxAudioSourceBus(SoundBus.Sfx).Play();
        }

        Assert.Null(m_system.GetAuxAudioSourceBus(SoundBus.Sfx));
        Assert.NotNull(m_system.GetAuxAudioSourceBus(SoundBus.Music));
        for (int i = 0; i < 20; i++)
        {
            // With a as the previous clip, the pick from {a, b} is b in all 20 draws; a
            // single-clip list still returns a.
            Assert.Same(b, m_system.GetRandomClip(new List<AudioClip> { a, b }, a));
        }
        Assert.Same(a, m_system.GetRandomClip(new List<AudioClip> { a }, a));
    }
}
