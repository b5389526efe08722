using Telvano.Debugging;
using UnityEngine;

namespace Telvano.TapHero
{
    public enum PowerUpID
    {
        RewardExtraDiamond
    }

    /// <summary>
    /// Spawns the flying reward of the rewarded videos under itself. A blank GameObject stands for
    /// the reward's art.
    /// </summary>
    public class FlyingRewardController : MonoBehaviour
    {
        public static FlyingRewardController Instance;

        private GameObject m_flyingReward;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Spawns the reward at once, replacing one still flying.
        /// </summary>
        public void ForceSpawn(PowerUpID id)
        {
            if (m_flyingReward)
            {
                DestroyImmediate(m_flyingReward);
            }
            m_flyingReward = new GameObject(id.ToString());
            m_flyingReward.transform.parent = transform;
            Debugger.Log("REWARD", id + " spawned.");
        }
    }
}
