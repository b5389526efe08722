namespace Telvano.TelvanoCore.Quality
{
    /// <summary>
    /// The quality levels 0..6 of QualitySettings.
    /// </summary>
    public enum Quality
    {
        VeryLow,
        Low,
        Medium,
        Good,
        High,
        VeryHigh,
        Ultra
    }

    public enum Mode
    {
        Auto,
        InGame
    }
}
