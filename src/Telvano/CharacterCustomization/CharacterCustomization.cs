/*
 * Keeps, as a ScriptableObject loaded from Resources, the item catalogue, colour palettes, skin
 * materials and the list of spawned character models. InitItems builds the ID-to-item dictionary
 * from the Items array, and SpawnCharacter calls it on first use. SpawnCharacter then clones the
 * prefab at Offset, wraps it in a CharacterCustomizationModel, makes it current, and applies a
 * look and an outfit, taking the first defaults when none are passed. The JSON save and load
 * methods all act on CurrentModel, which m_index selects from Models.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Telvano.CharacterCustomization
{
    public class CharacterCustomization : ScriptableObject
    {
        /// <summary>
        /// World position at which each spawned character is placed.
        /// </summary>
        public Vector3 Offset = new Vector3(10f, -100f, 0f);
        /// <summary>
        /// Child path, relative to the spawned prefab's root, that CharacterCustomizationModel
        /// passes to Transform.Find to locate the body SkinnedMeshRenderer.
        /// </summary>
        public string PATH = "man_vc/man3:polySurface5";
        [Header("REFERENCES")]
        public GameObject CharacterCustomizationPrefab;

        [Header("-- Skin Materials --")]
        public Material CustomSkin0;
        public Material CustomSkin1;
        public Material CustomSkin2;

        [Header("ITEMS")]
        public CustomizationItemData[] Items;
        /// <summary>
        /// Built from Items by InitItems and null until then; Unity does not serialize Dictionary
        /// fields, so it is rebuilt at runtime rather than saved in the asset.
        /// </summary>
        public Dictionary<string, CustomizationItemData> CustomizationItems;

        /// <summary>
        /// Indexed by the hair and facial hair colour indices stored in looks and in item colour
        /// lists.
        /// </summary>
        public Color[] HairColorValues = new Color[] {new Color32(251, 198, 59, 255),//BlondThick
                                                      new Color32(255, 140, 01, 255),//BlondDark
                                                      new Color32(184, 120, 42, 255),//Brown
                                                      new Color32(144, 81, 06, 255),//BrownDark
                                                      new Color32(78, 46, 07, 255),//SuperBrown
                                                      new Color32(34, 30, 25, 255),//Black
                                                      new Color32(251, 243, 224, 255),//White
                                                      new Color32(195, 73, 73, 255) };//Red

        /// <summary>
        /// Palette for every item type other than hair and facial hair.
        /// </summary>
        public Color[] ItemsColorValues = new Color[] {new Color32(230, 20, 20, 255),
                                                      new Color32(20, 230, 20, 255),
                                                      new Color32(20, 20, 230, 255),
                                                      new Color32(230, 230, 20, 255),
                                                      new Color32(230, 20, 240, 255),
                                                      new Color32(20, 230, 230, 255),
                                                      new Color32(230, 230, 230, 255),
                                                      new Color32(20, 20, 20, 255)  };

        /// <summary>
        /// Every spawned character, in spawn order; m_index selects the current one.
        /// </summary>
        public List<CharacterCustomizationModel> Models = new List<CharacterCustomizationModel>();
        public List<AgentStyleAndColor> DefaultLooks;
        public List<TextAsset> DefaultOutfits;
   
        /// <summary>
        /// Character index in instance's array.
        /// </summary>
        int m_index = -1;
        [HideInInspector] public bool AddingColor = false;


        /// <summary>
        /// Cache for Instance, filled on the first successful load.
        /// </summary>
        private static CharacterCustomization m_instance;


        # region Properties
        public static CharacterCustomization Instance
        {
            get
            {
                // The asset must sit in a Resources folder under Application.productName plus
                // "_CharacterCustomization"; while it is missing, each access retries the load,
                // logs an error and returns null.
                if (m_instance == null)
                {
                    m_instance = Resources.Load<CharacterCustomization>(Application.productName + "_CharacterCustomization");
                }

                if (m_instance == null)
                {
                    Debug.LogError(Application.productName + "_CoreParams.asset no ha sido encontrado.");
                }
                return m_instance;
            }
        }
        public CharacterCustomizationModel CurrentModel
        {
            get
            {
                // Returns null when there are no models or m_index is past the end, as after
                // DestroyCharacter removes the last model: with two models and m_index 1,
                // destroying index 1 leaves one model and m_index 1, so this yields null.
                if (Models.Count <= 0 || Models.Count <= m_index)
                {
                    return null;
                }

                return Models[m_index];
            }

        }

        public int Index
        {
            get { return m_index; }
        }
        #endregion
        //--------------------------------

        #region Method List
        public void InitializeItemList()
        {
            // A null or empty array becomes one holding a single null slot.
            if (Items == null || Items.Length == 0)
            {
                Items = new CustomizationItemData[1];
            }
        }

        public bool IsBasicItem(CustomizationItemData item)
        {
            // Hair and facial hair are the items carried by AgentStyleAndColor and set through
            // SetBasicLook.
            return item.Type == CustomizationItemType.Hair ||
                item.Type == CustomizationItemType.FacialHair;
        }

        public void SpawnCharacter(AgentStyleAndColor basicLook = null, CustomizationOutFit outfit = null)
        {
            // The dictionary is built only once here; later edits to Items need an explicit
            // InitItems call.
            if (CustomizationItems == null)
            {
                InitItems();
            }

            GameObject obj = GameObject.Instantiate(CharacterCustomizationPrefab);
            obj.transform.position = Offset;
            Models.Add(new CharacterCustomizationModel(obj));
            obj.name = "CustomizationModel_" + Models.Count;

            // The new model becomes current, so the CurrentModel calls below target it.
            m_index = Models.Count - 1;

            if (basicLook == null)
            {
                // Only the first default look and the first default outfit are used; both lists
                // must be assigned, since their Count is read.
                if (DefaultLooks.Count > 0)
                {
                    basicLook = DefaultLooks[0];
                }
            }

            if (outfit == null)
            {
                if (DefaultOutfits.Count > 0)
                {
                    outfit = new CustomizationOutFit();
                    outfit.FromJSON(DefaultOutfits[0].text);
                }
            }

            // The look is applied before the outfit, so an outfit holding a hair item replaces the
            // look's hair.
            if (basicLook != null)
            {
                CurrentModel.SetBasicLook(basicLook);
            }

            if (outfit != null)
            {
                CurrentModel.SetOutfit(outfit);
            }
        }

        public void DestroyCharacter(int index = -1)
        {
            // -1 selects the current model; m_index is left unchanged, so afterwards it may point
            // to another model or past the end.
            if (index == -1)
            {
                index = m_index;
            }
            GameObject.DestroyImmediate(Models[index].Instance);
            Models.RemoveAt(index);
        }

        public void SetCurrent(int index)
        {
            // An out-of-range index is ignored and the current model stays as it was.
            if (index < Models.Count && index >= 0)
            {
                m_index = index;
            }
        }

        // Crea el diccionario en base a la lista de Items del Skin.
        public void InitItems()
        {
            // Every call starts a fresh dictionary, and each Items entry must be set since its ID
            // is read.
            CustomizationItems = new Dictionary<string, CustomizationItemData>();

            for (int i = 0; i < Items.Length; i++)
            {
                // A duplicate ID gets "_" appended until it is free, and the renamed ID is written
                // back into Items. For example, a second "hat" becomes "hat_", a third "hat__".
                while (CustomizationItems.ContainsKey(Items[i].ID))
                {
                    Items[i].ID += "_";
                }
                CustomizationItems.Add(Items[i].ID, Items[i]);
            }
        }

        public void SaveLookJson(string path)
        {
            // Writes the current model's hair, facial hair and skin choice as JSON, overwriting
            // any file at path.
            string json = CurrentModel.GetBasicLook().ToJSON();
            System.IO.File.WriteAllText(path, json);
        }
        public void LoadLookJson(string json)
        {
            // Both Load methods act on the current model only, so a character must have been
            // spawned first.
            CurrentModel.SetBasicLook(AgentStyleAndColor.FromJSON(json));
        }
        public void LoadOutfitJson(string json)
        {
            CustomizationOutFit outfit = new CustomizationOutFit();
            outfit.FromJSON(json);
            CurrentModel.SetOutfit(outfit);
        }
        public void SaveOutfitJson(string path)
        {
            // The outfit JSON comes from the items currently equipped on the current model.
            string outfitJSON = CurrentModel.EquippedItems.GetCustomizationOutfit().ToJSON();
            System.IO.File.WriteAllText(path, outfitJSON);
        }

        #endregion
    }
}
