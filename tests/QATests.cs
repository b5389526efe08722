/*
 * Drives the QA panel options by name through SRDebug.Instance.PressOption and checks their
 * effects on save data, language, quality level, FPS logging, flying rewards and skill cooldowns.
 * Each test gets its own temp persistentDataPath and a "Game" object carrying
 * FlyingRewardController and QA_Options, with one frame run before any press. Console output is
 * captured into a StringWriter so tests can assert on log lines. Dispose restores the console and
 * deletes the temp folder.
 */
using System;
using System.IO;
using Telvano.TapHero;
using Telvano.TelvanoCore.Quality;
using UnityEngine;
using Xunit;

/// <summary>
/// Presses the QA panel's options, registered by QA_Options in a scene as the game builds it,
/// with the save file in a temp folder.
/// </summary>
public class QATests : SceneTest, IDisposable
{
    readonly StringWriter m_console = new StringWriter();
    readonly TextWriter m_stdout = Console.Out;
    readonly FlyingRewardController m_rewards;

    public QATests()
    {
        // The save file lives under persistentDataPath, so a new temp folder per test keeps saves
        // from carrying over between tests.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        var game = new GameObject("Game");
        m_rewards = game.AddComponent<FlyingRewardController>();
        game.AddComponent<QA_Options>();
        Host.RunFrame();
        // Redirecting only after the first frame keeps that frame's output out of m_console.
        Console.SetOut(m_console);
    }

    public void Dispose()
    {
        Console.SetOut(m_stdout);
        Directory.Delete(Application.persistentDataPath, true);
    }

    static void Press(string option, string value = null)
    {
        SRDebug.Instance.PressOption(option, value);
    }

    [Fact]
    public void DataJson_AfterLanguageChange_LogsTheSavedLanguage()
    {
        Press("LANGUAGE Español");
        Press("DATA JSON");

        // Language is saved as its enum number, so Spanish shows up as 1 in the JSON.
        Assert.Contains("{\"Language\":1}", m_console.ToString());
    }

    [Fact]
    public void DataReset_SavesFreshData()
    {
        Press("LANGUAGE Español");
        Press("DATA Resetear");

        Assert.Equal(Language.English, GameModel.Instance.Data.Language);
        Assert.Equal("{\"Language\":0}", SaveModel.Instance.GetCurrentJSONFile());
        // The reset brings data back to defaults, English saved as 0, and IsForceReset ends up
        // false.
        Assert.False(GameModel.IsForceReset);
    }

    [Fact]
    public void Language_EnglishSpanishAndNext_AreSaved()
    {
        Press("LANGUAGE Español");
        Assert.Equal(Language.Spanish, SaveModel.Instance.Load().Language);
        Press("LANGUAGE Inglés");
        Assert.Equal(Language.English, SaveModel.Instance.Load().Language);
        // Siguiente takes a value argument; given "Spanish", the saved language becomes Spanish.
        Press("LANGUAGE Siguiente", "Spanish");
        Assert.Equal(Language.Spanish, SaveModel.Instance.Load().Language);
    }

    [Fact]
    public void Quality_EachLevel_AndAutomaticFollowsMemory()
    {
        string[] levels = { "Very Low", "Low", "Medium", "Good", "High", "Very High", "Ultra" };
        for (int level = 0; level < levels.Length; level++)
        {
            Press(levels[level]);
            Assert.Equal(level, QualitySettings.GetQualityLevel());
        }
        // Picking a fixed level sets the mode to InGame, while Automatic sets it to Auto.
        Assert.Equal(Mode.InGame, QualitySystem.Instance.CurrentMode);

        int memory = SystemInfo.systemMemorySize;
        // Automatic picks the level from system memory: 512 MB gives 0, 3000 gives 2 and 16384
        // gives 6; the real size is restored afterwards.
        foreach (var (megabytes, level) in new[] { (512, 0), (3000, 2), (16384, 6) })
        {
            SystemInfo.systemMemorySize = megabytes;
            Press("Automatic");
            Assert.Equal(level, QualitySettings.GetQualityLevel());
        }
        SystemInfo.systemMemorySize = memory;
        Assert.Equal(Mode.Auto, QualitySystem.Instance.CurrentMode);
    }

    [Fact]
    public void ShowFPS_LogsFramesPerSecondFollowingTheTarget()
    {
        Press("ShowFPS");
        Press("ShowFPS");
        Press("TARGET 30 FPS");
        Host.RunSeconds(2.5f);
        // Splitting on the marker and subtracting one counts its occurrences: two 30 FPS lines
        // within 2.5 seconds.
        Assert.Equal(2, m_console.ToString().Split("[FPS] 30 FPS").Length - 1);
        Press("TARGET 60 FPS");
        Host.RunSeconds(2.5f);

        Assert.Contains("[FPS] 60 FPS", m_console.ToString());
    }

    [Fact]
    public void RewardAd_SpawnsTheRewardUnderTheController_ReplacingOneStillFlying()
    {
        Press("REWARD Anuncio");
        Transform first = m_rewards.transform.Find("RewardExtraDiamond");
        Press("REWARD Anuncio");

        // A destroyed Unity object compares as false, so this checks that the first reward was
        // destroyed when the second spawned.
        Assert.False(first.gameObject);
        Assert.NotNull(m_rewards.transform.Find("RewardExtraDiamond"));
    }

    [Fact]
    public void ResetCooldowns_ClearsActiveSkills_SkipsPassiveOnes()
    {
        var active = new ActiveSkillInfo { CooldownLeft = 12f };
        SkillModel.Instance.AllSkillInfo.Clear();
        // The passive SkillInfo sits beside the active one to check that the reset clears only
        // ActiveSkillInfo cooldowns and passes over other entries.
        SkillModel.Instance.AllSkillInfo["passive"] = new SkillInfo();
        SkillModel.Instance.AllSkillInfo["active"] = active;

        Press("ACTIVE_SKILLS Resetear Cooldowns");

        Assert.Equal(0f, active.CooldownLeft);
    }

    [Fact]
    public void Load_NoFileGivesFreshData_WithoutForceResetKeepsTheSavedData()
    {
        // With no save file, the JSON is empty and Load returns default English data.
        Assert.Equal(string.Empty, SaveModel.Instance.GetCurrentJSONFile());
        Assert.Equal(Language.English, SaveModel.Instance.Load().Language);
        SaveModel.Instance.Save(new GameData { Language = Language.Spanish });

        // Without a forced reset, the reload keeps the saved Spanish data instead of fresh data.
        GameModel.Instance.ResetGameQA();

        Assert.Equal(Language.Spanish, GameModel.Instance.Data.Language);
    }
}
