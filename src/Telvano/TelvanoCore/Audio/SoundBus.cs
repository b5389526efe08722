/*
 * The two buses, each with its own pool of aux AudioSources in SoundSystem.
 */
namespace Telvano.TelvanoCore.Audio
{
    public enum SoundBus
    {
        Music,
        Sfx
    }
}
