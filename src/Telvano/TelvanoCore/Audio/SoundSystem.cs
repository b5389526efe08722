using System.Collections.Generic;
using UnityEngine;

namespace Telvano.TelvanoCore.Audio
{
    /// <summary>
    /// Holds the aux AudioSources of each bus and the record of which source plays which clip.
    /// The sound events run their coroutines on it.
    /// </summary>
    public class SoundSystem : MonoBehaviour
    {
        public static SoundSystem Instance;

        public int MusicAudioSources = 4;
        public int SfxAudioSources = 4;

        private readonly Dictionary<SoundBus, List<AudioSource>> m_auxAudioSources = new Dictionary<SoundBus, List<AudioSource>>();
        private readonly Dictionary<AudioClip, AudioSource> m_playingMap = new Dictionary<AudioClip, AudioSource>();

        private void Awake()
        {
            Instance = this;
            CreateAuxAudioSources(SoundBus.Music, MusicAudioSources);
            CreateAuxAudioSources(SoundBus.Sfx, SfxAudioSources);
        }

        private void CreateAuxAudioSources(SoundBus bus, int count)
        {
            m_auxAudioSources[bus] = new List<AudioSource>();
            for (int i = 0; i < count; i++)
            {
                m_auxAudioSources[bus].Add(gameObject.AddComponent<AudioSource>());
            }
        }

        /// <summary>
        /// A source of that bus that is not playing, or null when every one is.
        /// </summary>
        public AudioSource GetAuxAudioSourceBus(SoundBus bus)
        {
            return m_auxAudioSources[bus].Find(source => !source.isPlaying);
        }

        public void AddToPlayingMap(AudioClip clip, AudioSource source)
        {
            m_playingMap[clip] = source;
        }

        public void RemoveClip(AudioClip clip)
        {
            m_playingMap.Remove(clip);
        }

        public void StopAudioSource(AudioSource source)
        {
            source.Stop();
            if (source.clip != null)
            {
                RemoveClip(source.clip);
            }
        }

        /// <summary>
        /// A random clip of the list, other than previous while the list holds another.
        /// </summary>
        public AudioClip GetRandomClip(List<AudioClip> clips, AudioClip previous)
        {
            List<AudioClip> candidates = clips.FindAll(clip => clip != previous);
            if (candidates.Count == 0)
            {
                candidates = clips;
            }
            return candidates[Random.Range(0, candidates.Count)];
        }
    }
}
