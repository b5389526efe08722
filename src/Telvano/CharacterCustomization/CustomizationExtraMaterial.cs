using UnityEngine;

namespace Telvano.CharacterCustomization
{
    /// <summary>
    /// A second material of an item, tinted with the item's colour.
    /// </summary>
    public class CustomizationExtraMaterial : MonoBehaviour
    {
        public Material ExtraMaterial;

        public void SetColor(Color color)
        {
            ExtraMaterial.SetColor("_Color", color);
        }
    }
}
