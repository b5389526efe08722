using System;

namespace Telvano.TapHero
{
    /// <summary>
    /// The saved progress of the game.
    /// </summary>
    [Serializable]
    public class GameData
    {
        public Language Language;
    }
}
