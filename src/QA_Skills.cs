/*
 * Debug-panel action that walks every skill in SkillModel and resets the timers of those marked
 * active.
 */
using System.ComponentModel;
using Telvano.TapHero;
using DisplayNameAttribute = SROptions.DisplayNameAttribute;

public class QA_Skills
{
    [Category("TAP_SKILLS")]
    [DisplayName("ACTIVE_SKILLS Resetear Cooldowns")]
    public void ResetCooldowns()
    {
        foreach (var skill in SkillModel.Instance.AllSkillInfo)
        {
            // Only entries flagged IsActive reach the cast to ActiveSkillInfo below.
            if (skill.Value.IsActive == false) continue;
            
            ((ActiveSkillInfo)skill.Value).ResetTimers();
        }
    }
}
