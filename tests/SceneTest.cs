using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests share one stand-in player: each starts from an empty scene.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.ClearScene();
        Application.targetFrameRate = -1;
    }

    protected static void RunFrames(int count)
    {
        for (int i = 0; i < count; i++) Host.RunFrame();
    }
}
