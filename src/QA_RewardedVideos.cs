/*
 * Debug-panel action that asks FlyingRewardController to spawn a RewardExtraDiamond reward through
 * ForceSpawn.
 */
using System.ComponentModel;
using Telvano.TapHero;
using DisplayNameAttribute = SROptions.DisplayNameAttribute;

public class QA_RewardedVideos
{
    [Category("TAP_REWARDED_VIDEOS")]
    [DisplayName("REWARD Anuncio")]
    public void SpawnRewardVideo()
    {
        FlyingRewardController.Instance.ForceSpawn(PowerUpID.RewardExtraDiamond);
    }
}
