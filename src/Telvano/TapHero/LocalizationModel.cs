/*
 * A lazily created singleton that sets the language by writing it into GameModel's data and saving
 * that data at once.
 */
using Telvano.Debugging;

namespace Telvano.TapHero
{
    public class LocalizationModel
    {
        private static LocalizationModel m_instance;

        public static LocalizationModel Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new LocalizationModel();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Stores the language in the game data and saves it.
        /// </summary>
        public void SetLanguage(Language language)
        {
            // If GameModel.Instance has not been read yet, this first read creates the model,
            // which loads the save file.
            GameModel.Instance.Data.Language = language;
            SaveModel.Instance.Save(GameModel.Instance.Data);
            Debugger.Log("LOCALIZATION", "Language " + language);
        }
    }
}
