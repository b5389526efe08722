using System;
using System.Collections.Generic;
using UnityEngine;

namespace Telvano.CharacterCustomization
{
    /// <summary>
    /// Items, Variants and VariantsColors are parallel lists, one entry per equipped item.
    /// </summary>
    [Serializable]
    public class CustomizationOutFit
    {
        public List<string> Items = new List<string>();
        public List<int> Variants = new List<int>();
        public List<int> VariantsColors = new List<int>();

        public string ToJSON()
        {
            return JsonUtility.ToJson(this);
        }

        public void FromJSON(string json)
        {
            JsonUtility.FromJsonOverwrite(json, this);
        }
    }
}
