/*
 * A lazily created singleton that holds every skill by ID. A skill is a SkillInfo that reports
 * itself as passive, or an ActiveSkillInfo that reports itself as active and has a cooldown that
 * ResetTimers sets to zero.
 */
using System.Collections.Generic;
using Telvano.Debugging;

namespace Telvano.TapHero
{
    public class SkillModel
    {
        /// <summary>
        /// The skills by ID; the game fills it.
        /// </summary>
        public Dictionary<string, SkillInfo> AllSkillInfo = new Dictionary<string, SkillInfo>();

        private static SkillModel m_instance;

        public static SkillModel Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new SkillModel();
                }
                return m_instance;
            }
        }
    }

    public class SkillInfo
    {
        /// <summary>
        /// Callers can test this before casting to ActiveSkillInfo to reach CooldownLeft and
        /// ResetTimers.
        /// </summary>
        public virtual bool IsActive
        {
            get { return false; }
        }
    }

    public class ActiveSkillInfo : SkillInfo
    {
        public float CooldownLeft;

        public override bool IsActive
        {
            get { return true; }
        }

        public void ResetTimers()
        {
            CooldownLeft = 0f;
            Debugger.Log("SKILLS", "Cooldown reset.");
        }
    }
}
