/*
 * A lazily created singleton that holds the game data. Creating it, or calling ResetGameQA, loads
 * the data from SaveModel, or starts fresh when IsForceReset is set. Either way, the result is
 * written straight back to the save file.
 */
using Telvano.Debugging;

namespace Telvano.TapHero
{
    public class GameModel
    {
        /// <summary>
        /// The next load starts from fresh data instead of the save file; the load clears it.
        /// </summary>
        public static bool IsForceReset;

        public GameData Data;

        private static GameModel m_instance;

        public static GameModel Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new GameModel();
                }
                return m_instance;
            }
        }

        private GameModel()
        {
            LoadData();
        }

        public void ResetGameQA()
        {
            LoadData();
        }

        private void LoadData()
        {
            Data = IsForceReset ? new GameData() : SaveModel.Instance.Load();
            Debugger.Log("DATA", IsForceReset ? "Datos reseteados." : "Datos cargados.");
            // The flag is cleared before saving, so only one load starts fresh, and the following
            // save overwrites the old file with the fresh data.
            IsForceReset = false;
            SaveModel.Instance.Save(Data);
        }
    }
}
