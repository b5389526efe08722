/*
 * Enums for the kinds of customization item and the body areas an item can cover.
 */
namespace Telvano.CharacterCustomization
{
    /// <summary>
    /// The integer values index the slots of EquippedCustomizationItems.
    /// </summary>
    public enum CustomizationItemType
    {
        Hair,
        FacialHair,
        Hat,
        Helmet,
        Shirt,
        Pants,
        Shoes,
        Tatoo,
        FullBody
    }

    public enum CustomizationItemVisibility
    {
        Head,
        UpperArm,
        LowerArm,
        Hand,
        UpperLeg,
        LowerLeg,
        Foot,
        All
    }
}
