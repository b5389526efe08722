/*
 * A lazily created singleton that reads and writes GameData as a single JSON file in the
 * persistent data folder.
 */
using System.IO;
using UnityEngine;

namespace Telvano.TapHero
{
    /// <summary>
    /// The save file, as JSON under Application.persistentDataPath.
    /// </summary>
    public class SaveModel
    {
        private static SaveModel m_instance;

        public static SaveModel Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new SaveModel();
                }
                return m_instance;
            }
        }

        private string FilePath
        {
            // The path is rebuilt on every read, so a change to Application.persistentDataPath
            // takes effect on the next call.
            get { return Path.Combine(Application.persistentDataPath, "GameData.json"); }
        }

        public void Save(GameData data)
        {
            // Replaces the whole file. The folder must already exist, because File.WriteAllText
            // does not create folders.
            File.WriteAllText(FilePath, JsonUtility.ToJson(data));
        }

        /// <summary>
        /// Fresh data when there is no file yet.
        /// </summary>
        public GameData Load()
        {
            if (!File.Exists(FilePath))
            {
                return new GameData();
            }
            return JsonUtility.FromJson<GameData>(File.ReadAllText(FilePath));
        }

        public string GetCurrentJSONFile()
        {
            // Returns the raw text of the save, or an empty string when there is no file.
            return File.Exists(FilePath) ? File.ReadAllText(FilePath) : string.Empty;
        }
    }
}
