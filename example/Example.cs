using System;
using System.IO;
using Telvano.TapHero;
using UnityEngine;

/// <summary>
/// Plays the Unity player's part: builds the scene, shows the QA panel, then presses each option
/// named on a line of standard input ("Low", "LANGUAGE Siguiente=Spanish") and runs one second of
/// frames after it.
/// </summary>
public static class Example
{
    public static void Main()
    {
        Application.productName = "Example";
        Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.productName);
        Directory.CreateDirectory(Application.persistentDataPath);

        var game = new GameObject("Game");
        game.AddComponent<FlyingRewardController>();
        game.AddComponent<QA_Options>();
        SkillModel.Instance.AllSkillInfo["Meteor"] = new ActiveSkillInfo { CooldownLeft = 30f };
        SkillModel.Instance.AllSkillInfo["Critical"] = new SkillInfo();
        Host.RunFrame();
        SRDebug.Instance.ShowDebugPanel();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            string[] option = line.Split('=', 2);
            Console.WriteLine("> " + line);
            SRDebug.Instance.PressOption(option[0].Trim(), option.Length > 1 ? option[1].Trim() : null);
            Host.RunSeconds(1f);
        }
    }
}
