using UnityEngine;

namespace Telvano.CharacterCustomization
{
    public class CharacterCustomizationModel
    {
        public GameObject Instance;
        public SkinnedMeshRenderer CurrentRenderer;
        public EquippedCustomizationItems EquippedItems = new EquippedCustomizationItems();
        public CharacterVisibility RendererVisibility;

        private int SkinID = 0;

        /// <summary>
        /// PATH is resolved relative to the new instance. ShowAll(true) starts the character with
        /// every body part visible.
        /// </summary>
        public CharacterCustomizationModel(GameObject instance)
        {
            Instance = instance;

            CurrentRenderer = instance.transform.Find(CharacterCustomization.Instance.PATH).GetComponent<SkinnedMeshRenderer>();
            RendererVisibility = new CharacterVisibility();
            ShowAll(true);
        }

        #region Functions
        /// <summary>
        /// Unknown IDs fall back to CustomSkin0, but the raw ID is kept in SkinID and returned by
        /// GetBasicLook.
        /// </summary>
        public void SetSkinMaterial(int skinColorID)
        {
            SkinID = skinColorID;
            Material skin = null;
            switch (skinColorID)
            {
                case 0:
                    skin = CharacterCustomization.Instance.CustomSkin0;
                    break;
                case 1:
                    skin = CharacterCustomization.Instance.CustomSkin1;
                    break;
                case 2:
                    skin = CharacterCustomization.Instance.CustomSkin2;
                    break;
                default:
                    skin = CharacterCustomization.Instance.CustomSkin0;
                    break;
            }
            CurrentRenderer.material = skin;
            // Assigning a material drops the flags set on the old one, so the recorded visibility
            // is pushed onto the new material. This must come after the assignment.
            ApplyVisibility();
        }

        public AgentStyleAndColor GetBasicLook()
        {
            AgentStyleAndColor result = new AgentStyleAndColor();
            result.hairStyle = EquippedItems.GetItemID(CustomizationItemType.Hair);
            result.hairColorIndex = EquippedItems.GetVariantColor(CustomizationItemType.Hair);
            result.facialHairStyle = EquippedItems.GetItemID(CustomizationItemType.FacialHair);
            result.facialHairColorIndex = EquippedItems.GetVariantColor(CustomizationItemType.FacialHair);
            result.skinColor = this.SkinID;

            return result;
        }

        /// <summary>
        /// Current hair and facial hair are removed first, so an empty style in the look leaves
        /// that slot empty. Styles are equipped with variant 0, and the skin is always set.
        /// </summary>
        public void SetBasicLook(AgentStyleAndColor look)
        {
            string hairID = EquippedItems.GetItemID(CustomizationItemType.Hair);
            string facialhairID = EquippedItems.GetItemID(CustomizationItemType.FacialHair);
            if (!string.IsNullOrEmpty(hairID))
                UnequipItem(hairID);
            if (!string.IsNullOrEmpty(facialhairID))
                UnequipItem(facialhairID);
            //Setting hair Item
            if (!string.IsNullOrEmpty(look.hairStyle))
                EquipItem(look.hairStyle, 0, look.hairColorIndex);
            //setting facialHair
            if (!string.IsNullOrEmpty(look.facialHairStyle))
                EquipItem(look.facialHairStyle, 0, look.facialHairColorIndex);
            //Setting Skin
            SetSkinMaterial(look.skinColor);
        }

        /// <summary>
        /// Items, Variants and VariantsColors are parallel lists. The loop runs over Items, so the
        /// other two must be at least as long.
        /// </summary>
        public void SetOutfit(CustomizationOutFit outfit)
        {
            int variant = -1;
            int color = -1;
            string itemID= string.Empty;
            for (int i = 0; i < outfit.Items.Count; i++)
            {
                itemID = outfit.Items[i];
                variant = outfit.Variants[i];
                color = outfit.VariantsColors[i];

                EquipItem(itemID, variant, color);
            }
        }

        /// <summary>
        /// With reverse false, this hides the parts the item covers; reverse true shows them again
        /// on unequip. Long shirts also cover the lower arm, and long pants the lower leg.
        /// </summary>
        void DefaultHideByType(CustomizationItemData item, bool reverse = false)
        {
            switch (item.Type)
            {
                case CustomizationItemType.Hair:
                    break;
                case CustomizationItemType.FacialHair:
                    break;
                case CustomizationItemType.Hat:
                    break;
                case CustomizationItemType.Helmet:
                    ShowHead(reverse);
                    break;
                case CustomizationItemType.Shirt:
                    ShowChest(reverse);
                    ShowUpperArm(reverse);
                    if (item.IsLong)
                        ShowLowerArm(reverse);
                    break;

                case CustomizationItemType.Pants:
                    ShowUpperLeg(reverse);
                    if (item.IsLong)
                        ShowLowerLeg(reverse);
                    break;
                case CustomizationItemType.Shoes:
                    ShowFoot(reverse);
                    break;
                case CustomizationItemType.Tatoo:
                    break;
                case CustomizationItemType.FullBody:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Forces visible the parts the item leaves bare: a hat shows the head, a short shirt the
        /// lower arm, short pants the lower leg. reverse inverts this.
        /// </summary>
        void DefaultShowByType(CustomizationItemData item, bool reverse = false)
        {
            switch (item.Type)
            {
                case CustomizationItemType.Hair:
                    break;
                case CustomizationItemType.FacialHair:
                    break;
                case CustomizationItemType.Hat:
                    ShowHead(!reverse);
                    break;
                case CustomizationItemType.Helmet:
                    break;
                case CustomizationItemType.Shirt:
                    if (!item.IsLong)
                        ShowLowerArm(!reverse);
                    break;
                case CustomizationItemType.Pants:
                    if (!item.IsLong)
                        ShowLowerLeg(!reverse);
                    break;
                case CustomizationItemType.Shoes:
                    break;
                case CustomizationItemType.Tatoo:
                    break;
                case CustomizationItemType.FullBody:
                    break;
                default:
                    break;
            }
        }
        void ConfigureBodyPartsVisibility(CustomizationItemData item, bool reverse = false)
        {
            //Mostramos y ocultamos partes acorde con el tipo de item a no ser que se de la excepción de que indiquemos que hay que ocultar/mostrar ciertas partes.
            if (item.hideBodyParts.Count > 0)
            {
                //Ocultamos
                foreach (CustomizationItemVisibility hidePart in item.hideBodyParts)
                {
                    // A non-empty hideBodyParts list replaces the type defaults. An All entry
                    // toggles every part at once.
                    switch (hidePart)
                    {
                        case CustomizationItemVisibility.Head:
                            ShowHead(reverse);
                            break;
                        case CustomizationItemVisibility.UpperArm:
                            ShowUpperArm(reverse);
                            break;
                        case CustomizationItemVisibility.LowerArm:
                            ShowLowerArm(reverse);
                            break;
                        case CustomizationItemVisibility.Hand:
                            ShowHand(reverse);
                            break;
                        case CustomizationItemVisibility.UpperLeg:
                            ShowUpperLeg(reverse);
                            break;
                        case CustomizationItemVisibility.LowerLeg:
                            ShowLowerLeg(reverse);
                            break;
                        case CustomizationItemVisibility.Foot:
                            ShowFoot(reverse);
                            break;
                        case CustomizationItemVisibility.All:
                            ShowAll(reverse);
                            break;
                    }
                }
            }
            else
            {
                DefaultHideByType(item, reverse);
            }

            if (item.showBodyParts.Count > 0)
            {
                foreach (CustomizationItemVisibility showPart in item.showBodyParts)
                {
                    switch (showPart)
                    {
                        case CustomizationItemVisibility.Head:
                            ShowHead(true);
                            break;
                        case CustomizationItemVisibility.UpperArm:
                            ShowUpperArm(true);
                            break;
                        case CustomizationItemVisibility.LowerArm:
                            ShowLowerArm(true);
                            break;
                        case CustomizationItemVisibility.Hand:
                            ShowHand(true);
                            break;
                        case CustomizationItemVisibility.UpperLeg:
                            ShowUpperLeg(true);
                            break;
                        case CustomizationItemVisibility.LowerLeg:
                            ShowLowerLeg(true);
                            break;
                        case CustomizationItemVisibility.Foot:
                            ShowFoot(true);
                            break;
                        case CustomizationItemVisibility.All:
                            ShowAll(true);
                            break;
                    }
                }
            }
            else
            {
                DefaultShowByType(item);
            }
        }

        public bool IsItemEquipped(string ID, int variant = -1)
        {
            return EquippedItems.IsItemEquip(ID, variant);
        }
        /// <summary>
        /// Acts on whatever occupies the item's type slot, even when a different ID is equipped
        /// there. Visibility is reversed before the slot is cleared and the object destroyed.
        /// Nothing happens when the slot is empty.
        /// </summary>
        public void UnequipItem(string ID)
        {
            CustomizationItemData item = CharacterCustomization.Instance.CustomizationItems[ID];
            if (item != null)
            {
                GameObject myGO = EquippedItems.GetItemGameObject(item.Type);
                if (myGO != null)
                {
                    ConfigureBodyPartsVisibility(item, true);
                    EquippedItems.RemoveItem(item.Type);
                    GameObject.DestroyImmediate(myGO);
                }
            }
        }
        /// <summary>
        /// Unknown IDs are ignored. Each type holds one item, so any item already in that slot is
        /// destroyed first.
        /// </summary>
        public void EquipItem(string ID, int variant = -1, int color = -1)
        {
            //Si tenemos cargado este ID
            if (CharacterCustomization.Instance.CustomizationItems.ContainsKey(ID))
            {
                CustomizationItemData item = CharacterCustomization.Instance.CustomizationItems[ID];

                GameObject previousItem = EquippedItems.GetItemGameObject(item.Type);
                if (previousItem != null)
                {
                    EquippedItems.RemoveItem(item.Type);
                    GameObject.DestroyImmediate(previousItem);
                }

                //Añadimos nuevo elemento.
                GameObject obj = AddMesh(item);
                if (obj == null) return;
                EquippedItems.AddItem(item, obj, variant);

                // A material variant is applied only when variant is in range, and -1 keeps the
                // mesh's own material. Colour is applied only with a valid variant and color >= 0.
                if (item.variants.Count > 0)
                {
                    if (variant >= 0 && variant < item.variants.Count)
                    {
                        //Aplicamos las variantes de material.
                        obj.GetComponent<SkinnedMeshRenderer>().material = item.variants[variant];
                        //Aplicamos la variación de color.
                        if (color >= 0)
                        {
                            SetEquippedItemColor(color, item.ID, variant);

                        }
                    }
                }


                //Activamos y desactivamos las partes del cuerpo según el item.
                ConfigureBodyPartsVisibility(item);
            }
        }

        /// <summary>
        /// color indexes HairColorValues for hair and facial hair, and ItemsColorValues otherwise.
        /// For example, 2 on a shirt gives (20, 20, 230). -1 restores the variant's own _Color,
        /// which needs a valid variant.
        /// </summary>
        public void SetEquippedItemColor(int color, string itemID, int variant)
        {
            if (CharacterCustomization.Instance.CustomizationItems.ContainsKey(itemID))
            {
                CustomizationItemData item = CharacterCustomization.Instance.CustomizationItems[itemID];
                GameObject itemGameobject = EquippedItems.GetItemGameObject(item.Type);
                Color targetColor;
                if (color != -1)
                {
                    if (item.Type == CustomizationItemType.Hair || item.Type == CustomizationItemType.FacialHair)
                    {
                        targetColor = CharacterCustomization.Instance.HairColorValues[color];
                    }
                    else
                    {
                        targetColor = CharacterCustomization.Instance.ItemsColorValues[color];
                    }
                }
                else
                {
                    targetColor = item.variants[variant].GetColor("_Color");
                }

                if (itemGameobject != null)
                {
                    // The index is recorded in EquippedItems so GetBasicLook can read it back.
                    EquippedItems.SetColor(item.Type, color);
                    itemGameobject.GetComponent<SkinnedMeshRenderer>().material.SetColor("_Color", targetColor);

                    // An optional extra material is tinted the same colour.
                    CustomizationExtraMaterial extraMaterial = itemGameobject.GetComponent<CustomizationExtraMaterial>();
                    if (extraMaterial)
                    {
                        extraMaterial.SetColor(targetColor);
                    }
                }
            }
        }

        /// <summary>
        /// Añade una nueva gameobject del tipo x dependiendo del item que pidamos.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public GameObject AddMesh(CustomizationItemData item)
        {
            GameObject newCloth = GameObject.Instantiate(item.Mesh);

            // A prefab without a SkinnedMeshRenderer yields null.
            if (newCloth.GetComponentInChildren<SkinnedMeshRenderer>() == null)
            {
                GameObject.DestroyImmediate(newCloth);
                return null;
            }

            Transform[] newBones = newCloth.GetComponentInChildren<SkinnedMeshRenderer>().bones;
            Transform[] rigBones = new Transform[newBones.Length];


            //Buscamos que huesos tiene el GameObject armado y los asignamos al índice que le corresponde a los del Skeleton.
            SkinnedMeshRenderer skeleton = this.CurrentRenderer;
            Transform[] oldBones = skeleton.bones;

            int currentIndex = 0;
            // Bones are matched by the part after ':', so "cloth:Spine" matches "man:Spine", and
            // every bone name must contain ':'. The cursor only moves forward, so the item's bones
            // must follow the skeleton's order. Once one is not found, it and every later bone
            // stay null.
            for (int i = 0; i < newBones.Length; i++)
            {
                while (currentIndex < oldBones.Length && newBones[i].name.Split(':')[1] != oldBones[currentIndex].name.Split(':')[1])
                {
                    currentIndex++;
                }
                if (currentIndex < oldBones.Length)
                {
                    rigBones[i] = oldBones[currentIndex];
                }
            }

            //Preparamos el GameObject! :D
            GameObject myNewCloth = newCloth.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
            // Parented beside the skeleton with an identity local transform so it lines up with
            // the body. The layer is copied so the same cameras render it.
            myNewCloth.transform.parent = skeleton.transform.parent;
            myNewCloth.transform.localPosition = Vector3.zero;
            myNewCloth.transform.localRotation = Quaternion.identity;
            myNewCloth.transform.localScale = Vector3.one;
            myNewCloth.layer = myNewCloth.transform.parent.gameObject.layer;
            myNewCloth.GetComponent<SkinnedMeshRenderer>().bones = rigBones;
            myNewCloth.GetComponent<SkinnedMeshRenderer>().rootBone = skeleton.rootBone;

            // The renderer object was reparented above, so it survives this. It must sit on a
            // child of the prefab root, because the root is destroyed here.
            GameObject.DestroyImmediate(newCloth);

            return myNewCloth;
        }

        void ApplyVisibility()
        {
            // Re-sends all eight flags from RendererVisibility.
            Material targetSkinMaterial = GetSkinMaterial();

            targetSkinMaterial.SetInt("_UseHead", RendererVisibility.HeadVisible ? 1 : 0);
            targetSkinMaterial.SetInt("_UseChest", RendererVisibility.ChestVisible ? 1 : 0);
            targetSkinMaterial.SetInt("_UseUpperArm", RendererVisibility.UpperArmVisible ? 1 : 0);
            targetSkinMaterial.SetInt("_UseLowerArm", RendererVisibility.LowerArmVisible ? 1 : 0);
            targetSkinMaterial.SetInt("_UseHand", RendererVisibility.HandVisible ? 1 : 0);
            targetSkinMaterial.SetInt("_UseUpperLeg", RendererVisibility.UpperLegVisible ? 1 : 0);
            targetSkinMaterial.SetInt("_UseLowerLeg", RendererVisibility.LowerLegVisible ? 1 : 0);
            targetSkinMaterial.SetInt("_UseFoot", RendererVisibility.FootVisible ? 1 : 0);
        }
        /// <summary>
        /// In play mode, .material gives this renderer its own copy, so visibility flags stay per
        /// character. In the editor, sharedMaterial edits the asset itself.
        /// </summary>
        Material GetSkinMaterial()
        {
            Material skinMaterial;
            if (Application.isPlaying)
            {
                skinMaterial = this.CurrentRenderer.material;
            }
            else
            {
                skinMaterial = this.CurrentRenderer.sharedMaterial;
            }
            return skinMaterial;
        }

        /// <summary>
        /// Writes the flags directly rather than through the Show methods.
        /// </summary>
        public void ShowAll(bool visible)
        {
            RendererVisibility.SetAll(visible);
            Material currentMaterial;
            if (Application.isPlaying)
            {
                currentMaterial = this.CurrentRenderer.material;
            }
            else
            {
                currentMaterial = this.CurrentRenderer.sharedMaterial;
            }
            currentMaterial.SetInt("_UseHead", visible ? 1 : 0);
            currentMaterial.SetInt("_UseChest", visible ? 1 : 0);
            currentMaterial.SetInt("_UseUpperArm", visible ? 1 : 0);
            currentMaterial.SetInt("_UseLowerArm", visible ? 1 : 0);
            currentMaterial.SetInt("_UseHand", visible ? 1 : 0);
            currentMaterial.SetInt("_UseUpperLeg", visible ? 1 : 0);
            currentMaterial.SetInt("_UseLowerLeg", visible ? 1 : 0);
            currentMaterial.SetInt("_UseFoot", visible ? 1 : 0);
        }

        /// <summary>
        /// Each Show method updates both the recorded state and the shader flag. ApplyVisibility
        /// relies on that record after a skin change.
        /// </summary>
        public void ShowHead(bool visible)
        {
            Material skinMaterial = GetSkinMaterial();

            RendererVisibility.HeadVisible = visible;
            skinMaterial.SetInt("_UseHead", visible ? 1 : 0);
        }

        public void ShowChest(bool visible)
        {
            Material skinMaterial = GetSkinMaterial();

            RendererVisibility.ChestVisible = visible;
            skinMaterial.SetInt("_UseChest", visible ? 1 : 0);
        }

        public void ShowUpperArm(bool visible)
        {
            Material skinMaterial = GetSkinMaterial();
            RendererVisibility.UpperArmVisible = visible;
            skinMaterial.SetInt("_UseUpperArm", visible ? 1 : 0);
        }

        public void ShowLowerArm(bool visible)
        {
            Material skinMaterial = GetSkinMaterial();

            RendererVisibility.LowerArmVisible = visible;
            skinMaterial.SetInt("_UseLowerArm", visible ? 1 : 0);
        }

        public void ShowHand(bool visible)
        {
            Material skinMaterial = GetSkinMaterial();

            RendererVisibility.HandVisible = visible;
            skinMaterial.SetInt("_UseHand", visible ? 1 : 0);
        }

        public void ShowUpperLeg(bool visible)
        {
            Material skinMaterial = GetSkinMaterial();

            RendererVisibility.UpperLegVisible = visible;
            skinMaterial.SetInt("_UseUpperLeg", visible ? 1 : 0);
        }

        public void ShowLowerLeg(bool visible)
        {
            Material skinMaterial = GetSkinMaterial();

            RendererVisibility.LowerLegVisible = visible;
            skinMaterial.SetInt("_UseLowerLeg", visible ? 1 : 0);
        }

        public void ShowFoot(bool visible)
        {
            Material skinMaterial = GetSkinMaterial();

            RendererVisibility.FootVisible = visible;
            skinMaterial.SetInt("_UseFoot", visible ? 1 : 0);
        }
        #endregion
    }
}
