/*
 * The languages LocalizationModel can set. The chosen value is kept in GameData.
 */
namespace Telvano.TapHero
{
    public enum Language
    {
        English,
        Spanish
    }
}
