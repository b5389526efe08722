/*
 * Debug-panel actions for the quality system. One entry lets QualitySystem configure itself
 * automatically, seven apply a fixed quality level, one shows the FPS display and two set a target
 * frame rate. Each method is a single call on the QualitySystem singleton and keeps no state of
 * its own, so the entries can be pressed in any order. The Category attribute groups them all
 * under QUALITY, and the Sort values order them inside that group.
 */
using System.ComponentModel;
using Telvano.TelvanoCore.Quality;
using DisplayNameAttribute = SROptions.DisplayNameAttribute;
using SortAttribute = SROptions.SortAttribute;

public class QA_Quality
{
    /// <summary>
    /// Auto has Sort 0, so it is placed first, ahead of the fixed quality levels.
    /// </summary>
    [Sort(0)]
    [Category("QUALITY")]
    [DisplayName("Automatic")]
    public void Auto()
    {
        Telvano.TelvanoCore.Quality.QualitySystem.Instance.AutoConfigureQuality();
    }
    
    [Sort(1)]
    [Category("QUALITY")]
    [DisplayName("Very Low")]
    public void VeryLow()
    {
        // Every fixed level is applied through SetQuality with Mode.InGame; only Auto goes through
        // AutoConfigureQuality instead.
        Telvano.TelvanoCore.Quality.QualitySystem.Instance.SetQuality(Telvano.TelvanoCore.Quality.Quality.VeryLow, Mode.InGame);
    }
    
    [Sort(2)]
    [Category("QUALITY")]
    [DisplayName("Low")]
    public void Low()
    {
        Telvano.TelvanoCore.Quality.QualitySystem.Instance.SetQuality(Telvano.TelvanoCore.Quality.Quality.Low, Mode.InGame);
    }
    
    [Sort(3)]
    [Category("QUALITY")]
    [DisplayName("Medium")]
    public void Medium()
    {
        Telvano.TelvanoCore.Quality.QualitySystem.Instance.SetQuality(Telvano.TelvanoCore.Quality.Quality.Medium, Mode.InGame);
    }
    
    [Sort(4)]
    [Category("QUALITY")]
    [DisplayName("Good")]
    public void Good()
    {
        Telvano.TelvanoCore.Quality.QualitySystem.Instance.SetQuality(Telvano.TelvanoCore.Quality.Quality.Good, Mode.InGame);
    }
    
    [Sort(5)]
    [Category("QUALITY")]
    [DisplayName("High")]
    public void High()
    {
        Telvano.TelvanoCore.Quality.QualitySystem.Instance.SetQuality(Telvano.TelvanoCore.Quality.Quality.High, Mode.InGame);
    }
    
    [Sort(6)]
    [Category("QUALITY")]
    [DisplayName("Very High")]
    public void VeryHigh()
    {
        Telvano.TelvanoCore.Quality.QualitySystem.Instance.SetQuality(Telvano.TelvanoCore.Quality.Quality.VeryHigh, Mode.InGame);
    }
    
    [Sort(6)]
    [Category("QUALITY")]
    [DisplayName("Ultra")]
    public void Ultra()
    {
        Telvano.TelvanoCore.Quality.QualitySystem.Instance.SetQuality(Telvano.TelvanoCore.Quality.Quality.Ultra, Mode.InGame);
    }
    
    [Sort(7)]
    [Category("QUALITY")]
    [DisplayName("ShowFPS")]
    public void ShowFPS()
    {
        // ShowFPS takes no argument, so it only triggers the display and chooses no frame rate.
        Telvano.TelvanoCore.Quality.QualitySystem.Instance.ShowFPS();
    }
    
    [Sort(8)]
    [Category("QUALITY")]
    [DisplayName("TARGET 30 FPS")]
    public void Target30()
    {
        // SetFPS receives the frame count as a plain int; 30 here and 60 in Target60 are the only
        // values these entries offer.
        Telvano.TelvanoCore.Quality.QualitySystem.Instance.SetFPS(30);
    }
    
    [Sort(9)]
    [Category("QUALITY")]
    [DisplayName("TARGET 60 FPS")]
    public void Target60()
    {
        Telvano.TelvanoCore.Quality.QualitySystem.Instance.SetFPS(60);
    }
}
