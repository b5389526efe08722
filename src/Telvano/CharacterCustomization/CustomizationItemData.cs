using UnityEngine;
using System.Collections.Generic;
using System;


namespace Telvano.CharacterCustomization
{
    /// <summary>
    /// Unity cannot serialize nested lists, so each variant's colour indices are wrapped in this
    /// class.
    /// </summary>
    [Serializable]
    public class ListWrapper
    {
        public List<int> myList;

        public ListWrapper()
        {
            myList = new List<int>();
        }

        public int this[int key]
        {
            get { return myList[key]; }
            set { myList[key] = value; }
        }
    }
    /// <summary>
    /// variants, variantsColorable and variantsAvailableColors are parallel lists indexed by
    /// variant.
    /// </summary>
    [Serializable]
    public class CustomizationItemData
    {
        public string ID;
        public CustomizationItemType Type;
        public GameObject Mesh;
        public bool IsLong;
        public List<Material> variants;
        public List<bool> variantsColorable;
        public List<ListWrapper> variantsAvailableColors;
        public List<CustomizationItemVisibility> hideBodyParts;//Tells the game what to hide on weared the item.
        public List<CustomizationItemVisibility> showBodyParts;//When the player wears the item the list tells the character what to show.
        public bool Active = true;

        public CustomizationItemData()
        {

        }

        public void InitAvailableColors()
        {
            // A list shorter than variants is rebuilt from scratch, dropping its entries. For
            // example, 2 lists for 3 variants become 3 empty lists.
            if (variantsAvailableColors == null || variantsAvailableColors.Count < variants.Count)
            {
                variantsAvailableColors = new List<ListWrapper>();
                for (int i = 0; i < variants.Count; i++)
                {
                    variantsAvailableColors.Add(new ListWrapper());
                }

            }
        }

        public bool IsVariantColorable(int v)
        {
            // The range check runs before indexing, so an out-of-range v returns false.
            // variantsColorable must be at least as long as variants.
            return v >= 0 && v < variants.Count && variantsColorable[v];
        }

        /// <summary>
        /// Returns null for a variant that is not colourable. The stored values are palette
        /// indices: hair and facial hair read HairColorValues, other types read ItemsColorValues.
        /// </summary>
        public List<Color> GetVariantColors(int v)
        {
            List<Color> result = null;
            if (IsVariantColorable(v))
            {
                if (variantsAvailableColors != null)
                {
                    result = new List<Color>();
                    if (Type != CustomizationItemType.Hair && Type != CustomizationItemType.FacialHair)
                    {
                        for (int i = 0; i < variantsAvailableColors[v].myList.Count; i++)
                        {
                            result.Add(CharacterCustomization.Instance.ItemsColorValues[variantsAvailableColors[v][i]]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < variantsAvailableColors[v].myList.Count; i++)
                        {
                            result.Add(CharacterCustomization.Instance.HairColorValues[variantsAvailableColors[v][i]]);
                        }
                    }
                }
                return result;
            }
            return result;
        }

        /// <summary>
        /// Returns the raw palette indices, or null when the variant is not colourable.
        /// </summary>
        public List<int> GetVariantColorsID(int v)
        {
            List<int> result = null;
            if (IsVariantColorable(v))
            {
                result = new List<int>();
                if (Type != CustomizationItemType.Hair && Type != CustomizationItemType.FacialHair)
                {
                    for (int i = 0; i < variantsAvailableColors[v].myList.Count; i++)
                    {
                        result.Add(variantsAvailableColors[v][i]);
                    }
                }
                else
                {
                    for (int i = 0; i < variantsAvailableColors[v].myList.Count; i++)
                    {
                        result.Add(variantsAvailableColors[v][i]);
                    }
                }
                return result;
            }
            return result;
        }
    }
}
