namespace Telvano.CharacterCustomization
{
    /// <summary>
    /// The body parts of the skin that are drawn; CharacterCustomizationModel pushes them onto the
    /// skin material as its "_Use..." flags.
    /// </summary>
    public class CharacterVisibility
    {
        public bool HeadVisible;
        public bool ChestVisible;
        public bool UpperArmVisible;
        public bool LowerArmVisible;
        public bool HandVisible;
        public bool UpperLegVisible;
        public bool LowerLegVisible;
        public bool FootVisible;

        public void SetAll(bool visible)
        {
            HeadVisible = visible;
            ChestVisible = visible;
            UpperArmVisible = visible;
            LowerArmVisible = visible;
            HandVisible = visible;
            UpperLegVisible = visible;
            LowerLegVisible = visible;
            FootVisible = visible;
        }
    }
}
