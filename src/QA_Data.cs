/*
 * Debug-panel actions for save data and language: one logs the current save JSON, one forces a
 * game reset, and the rest switch the localization language, either through fixed-language methods
 * or through a settable Language property whose setter applies each new value at once.
 */
using System.ComponentModel;
using Telvano.TapHero;
using UnityEngine;
using DisplayNameAttribute = SROptions.DisplayNameAttribute;

public class QA_Data
{
    [Category("TAP_DATA")]
    [DisplayName("DATA JSON")]
    public void ShowCurrentJSON()
    {
        Debug.Log(SaveModel.Instance.GetCurrentJSONFile());
    }
    
    [Category("TAP_DATA")]
    [DisplayName("DATA Resetear")]
    public void ResetGameData()
    {
        // The flag is raised before ResetGameQA is called, so it is already set while that reset
        // runs.
        GameModel.IsForceReset = true;
        GameModel.Instance.ResetGameQA();
    }
    
    [Category("TAP_DATA")]
    [DisplayName("LANGUAGE Inglés")]
    public void English()
    {
        LocalizationModel.Instance.SetLanguage(Language.English);

    }
    
    [Category("TAP_DATA")]
    [DisplayName("LANGUAGE Español")]
    public void Spanish()
    {
        LocalizationModel.Instance.SetLanguage(Language.Spanish);
    }

    /// <summary>
    /// Backing field for Language; it only records the last value set through the property and
    /// starts at the enum's zero value.
    /// </summary>
    private Language m_Language;
    
    [Category("TAP_DATA")]
    [DisplayName("LANGUAGE Siguiente")]
    public Language Language
    {
        get => m_Language;
        set
        {
            m_Language = value;
            LocalizationModel.Instance.SetLanguage(m_Language);
        } 
    }
}
