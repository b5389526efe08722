/*
 * Holds the character's basic look as a serializable record and converts it to and from JSON
 * through JsonUtility.
 */
using System;
using UnityEngine;

namespace Telvano.CharacterCustomization
{
    /// <summary>
    /// The basic look: hair, facial hair and skin.
    /// </summary>
    [Serializable]
    public class AgentStyleAndColor
    {
        public string hairStyle;
        public int hairColorIndex;
        public string facialHairStyle;
        public int facialHairColorIndex;
        public int skinColor;

        public string ToJSON()
        {
            return JsonUtility.ToJson(this);
        }

        /// <summary>
        /// Returns a new instance, unlike CustomizationOutFit.FromJSON, which overwrites an
        /// existing one.
        /// </summary>
        public static AgentStyleAndColor FromJSON(string json)
        {
            return JsonUtility.FromJson<AgentStyleAndColor>(json);
        }
    }
}
