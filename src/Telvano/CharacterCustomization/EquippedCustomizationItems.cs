/*
 * Tracks what a character wears, with one slot per CustomizationItemType, so equipping an item
 * replaces whatever held that type. An item is added with a variant and no colour, and a colour
 * can then be set on an occupied slot. The slots can be queried by type or by item ID, or
 * flattened into a CustomizationOutFit.
 */
using System;
using UnityEngine;

namespace Telvano.CharacterCustomization
{
    /// <summary>
    /// One slot per item type, holding the equipped item, its GameObject, variant and colour index.
    /// </summary>
    public class EquippedCustomizationItems
    {
        class EquippedItem
        {
            public CustomizationItemData Item;
            public GameObject Object;
            public int Variant;
            /// <summary>
            /// -1 means no colour is chosen. AddItem leaves it that way, and GetVariantColor also
            /// returns -1 for an empty slot.
            /// </summary>
            public int Color = -1;
        }

        /// <summary>
        /// Sized from the number of enum values, so each type's integer value is an index. This
        /// holds because the values run from 0 upward without gaps.
        /// </summary>
        private readonly EquippedItem[] m_slots = new EquippedItem[Enum.GetValues(typeof(CustomizationItemType)).Length];

        public void AddItem(CustomizationItemData item, GameObject obj, int variant)
        {
            // Builds a new entry, so the earlier item of this type loses its colour. Its
            // GameObject is only dropped from the slot here, not destroyed.
            m_slots[(int)item.Type] = new EquippedItem { Item = item, Object = obj, Variant = variant };
        }

        public void RemoveItem(CustomizationItemType type)
        {
            m_slots[(int)type] = null;
        }

        public GameObject GetItemGameObject(CustomizationItemType type)
        {
            return m_slots[(int)type]?.Object;
        }

        public string GetItemID(CustomizationItemType type)
        {
            // Returns an empty string, not null, when the slot is empty.
            return m_slots[(int)type]?.Item.ID ?? string.Empty;
        }

        public int GetVariantColor(CustomizationItemType type)
        {
            return m_slots[(int)type]?.Color ?? -1;
        }

        public void SetColor(CustomizationItemType type, int color)
        {
            // Setting a colour on an empty slot is ignored.
            if (m_slots[(int)type] != null)
            {
                m_slots[(int)type].Color = color;
            }
        }

        /// <summary>
        /// variant -1 matches any variant.
        /// </summary>
        public bool IsItemEquip(string ID, int variant)
        {
            return Array.Exists(m_slots, slot => slot != null && slot.Item.ID == ID && (variant == -1 || slot.Variant == variant));
        }

        public CustomizationOutFit GetCustomizationOutfit()
        {
            CustomizationOutFit outfit = new CustomizationOutFit();
            // Entries come in slot order, which is enum order, and all three lists get one entry
            // per occupied slot, so they stay aligned. With Hair and Shoes equipped, Items holds
            // the Hair ID and then the Shoes ID.
            foreach (EquippedItem slot in m_slots)
            {
                if (slot != null)
                {
                    outfit.Items.Add(slot.Item.ID);
                    outfit.Variants.Add(slot.Variant);
                    outfit.VariantsColors.Add(slot.Color);
                }
            }
            return outfit;
        }
    }
}
