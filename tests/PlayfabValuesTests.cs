/*
 * Checks that SetGameConfig writes a dictionary's string values into the static fields of a given
 * type whose names match the keys, parsing each by the field's type. It also checks that fields
 * without a key keep their values and that OnConfigLoadedCallback runs once per call, even when no
 * key matches.
 */
using System.Collections.Generic;
using System.Globalization;
using Xunit;

public class PlayfabValuesTests : SceneTest
{
    public class Values
    {
        public static float Speed = 1f;
        public static int Lives = 3;
        public static string Title = "a";
        public static bool Enabled;
        public static int[] Prices = new int[0];
        public static int Untouched = 7;
    }

    [Fact]
    public void SetGameConfig_WritesMatchedStaticFields_KeepsOthers_FiresCallbackOnce()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The culture is switched to one that writes decimals with a comma, so reading "2.5" as
        // 2.5f shows the float is parsed without depending on the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        int calls = 0;
        PlayfabValues.OnConfigLoadedCallback = () => calls++;
        var values = new Dictionary<string, string>
        {
            { "Speed", "2.5" }, { "Lives", "5" }, { "Title", "Torre" }, { "Enabled", "true" }, { "Prices", "[10, 20, 30]" }
        };

        new PlayfabValues().SetGameConfig(typeof(Values), values);
        CultureInfo.CurrentCulture = culture;

        Assert.Equal(2.5f, Values.Speed);
        Assert.Equal(5, Values.Lives);
        Assert.Equal("Torre", Values.Title);
        Assert.True(Values.Enabled);
        // The array value comes as a bracketed, comma-separated list, and [10, 20, 30] fills
        // Prices in order.
        Assert.Equal(new[] { 10, 20, 30 }, Values.Prices);
        Assert.Equal(7, Values.Untouched);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void SetGameConfig_NoKeyMatches_StillFiresCallbackOnce()
    {
        int calls = 0;
        PlayfabValues.OnConfigLoadedCallback = () => calls++;

        new PlayfabValues().SetGameConfig(typeof(Values), new Dictionary<string, string> { { "Other", "1" } });

        Assert.Equal(1, calls);
        Assert.Equal(7, Values.Untouched);
    }
}
