using UnityEngine;

/// <summary>
/// Registers the QA pages with the SRDebugger options panel.
/// </summary>
public class QA_Options : MonoBehaviour
{
    private void Start()
    {
        SRDebug.Instance.AddOptionContainer(new QA_Data());
        SRDebug.Instance.AddOptionContainer(new QA_Quality());
        SRDebug.Instance.AddOptionContainer(new QA_RewardedVideos());
        SRDebug.Instance.AddOptionContainer(new QA_Skills());
    }
}
