/*
 * Tests the RTween components for position, rotation about an axis, quaternion rotation, scale and
 * material color by adding each to a game object and stepping the host clock. The assertions
 * assume a one-second tween, so 0.5 s is the midpoint and 1.1 s is past the end. GoTo places a
 * tween at a normalized point without playing it. The rules test runs several scale tweens side by
 * side to check reverse, loop, InitDelta, Delay and Stop against one shared clock. AssertNear
 * compares vectors axis by axis within a tolerance.
 */
using System;
using Telvano;
using Telvano.RTween;
using UnityEngine;
using Xunit;

public class RTweenTests : SceneTest
{
    /// <summary>
    /// Forward rotated by the object's rotation shows which way it faces: 90 degrees about y turns
    /// (0,0,1) into (1,0,0).
    /// </summary>
    static readonly Vector3 Forward = new Vector3(0f, 0f, 1f);

    /// <summary>
    /// Adds the tween to an inactive object and activates it, as the host does with a scene
    /// object, so OnEnable calls Init and Init plays.
    /// </summary>
    static T Activate<T>(Action<T> setup, GameObject gameObject = null) where T : RTweenBase, new()
    {
        gameObject = gameObject ?? new GameObject("Tween");
        gameObject.SetActive(false);
        T tween = gameObject.AddComponent<T>();
        tween.StartIsInit = true;
        tween.playOnInit = true;
        setup(tween);
        gameObject.SetActive(true);
        return tween;
    }

    static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        // Each axis is checked on its own; the 0.05 default absorbs the drift from stepping in
        // frames.
        Assert.True(Math.Abs(expected.x - actual.x) < tolerance && Math.Abs(expected.y - actual.y) < tolerance
            && Math.Abs(expected.z - actual.z) < tolerance, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void Position_RelativeToStartInWorld_ReachesTo()
    {
        var gameObject = new GameObject("Tween");
        gameObject.transform.position = new Vector3(1f, 0f, 0f);
        // Relative is left on, so To (0,2,0) is added to the start (1,0,0): halfway is (1,1,0) and
        // the end is (1,2,0).
        var tween = Activate<RTweenPosition>(t => t.To = new Vector3(0f, 2f, 0f), gameObject);

        Host.RunSeconds(0.5f);
        AssertNear(new Vector3(1f, 1f, 0f), tween.transform.position);
        Host.RunSeconds(0.6f);
        AssertNear(new Vector3(1f, 2f, 0f), tween.transform.position);
        Assert.False(tween.isPlaying);
    }

    [Fact]
    public void Position_IsLocal_MovesUnderItsParent()
    {
        var parent = new GameObject("Parent");
        parent.transform.position = new Vector3(10f, 0f, 0f);
        var child = new GameObject("Child");
        child.transform.parent = parent.transform;
        var tween = Activate<RTweenPosition>(t =>
        {
            t.Relative = false;
            // With Relative off and IsLocal on, To is a local position: the parent at (10,0,0)
            // puts the child at (10,3,0) in world space, and GoTo(0) brings it back to local zero.
            t.IsLocal = true;
            t.To = new Vector3(0f, 3f, 0f);
        }, child);

        Host.RunSeconds(1.1f);

        AssertNear(new Vector3(0f, 3f, 0f), tween.transform.localPosition);
        AssertNear(new Vector3(10f, 3f, 0f), tween.transform.position);
        tween.GoTo(0f);
        AssertNear(new Vector3(10f, 0f, 0f), tween.transform.position);
    }

    [Fact]
    public void Rotation_AboutAxis_ReachesTo()
    {
        var tween = Activate<RTweenRotation>(t =>
        {
            t.To = 90f;
            t.Axis = new Vector3(0f, 1f, 0f);
        });

        Host.RunSeconds(1.1f);

        AssertNear(new Vector3(1f, 0f, 0f), tween.transform.rotation * Forward);
    }

    [Fact]
    public void RotationQuaternion_BetweenEulerAngles_ReachesTo()
    {
        var tween = Activate<RTweenRotationQuaternion>(t => t.To = new Vector3(0f, 90f, 0f));

        Host.RunSeconds(0.5f);
        // Halfway between 0 and 90 degrees about y faces 45 degrees, about (0.707, 0, 0.707).
        AssertNear(new Vector3(0.707f, 0f, 0.707f), tween.transform.localRotation * Forward);
        Host.RunSeconds(0.6f);
        AssertNear(new Vector3(1f, 0f, 0f), tween.transform.localRotation * Forward);
    }

    [Fact]
    public void Scale_ReachesTo()
    {
        var tween = Activate<RTweenScale>(t =>
        {
            t.From = Vector3.one;
            t.To = new Vector3(2f, 2f, 2f);
        });

        Host.RunSeconds(1.1f);

        AssertNear(new Vector3(2f, 2f, 2f), tween.transform.localScale);
    }

    [Fact]
    public void MaterialParam_TakesTheRenderersMaterial_ReachesTo_AndReversesOnTheCurve()
    {
        var gameObject = new GameObject("Tween");
        var shared = new Material();
        // The renderer holds a shared material; the tween works on a material other than this
        // shared one, as NotSame checks.
        gameObject.AddComponent<SkinnedMeshRenderer>().sharedMaterial = shared;
        var tween = Activate<RTweenMaterialParam>(t =>
        {
            t.PropertyName = "_Color";
            t.From = new Color(0f, 0f, 0f);
            t.To = new Color(1f, 0.5f, 0f);
            t.EasingFunction = EasingType.Custom;
            // This curve rises straight from (0,0) to (1,1), so the end color equals To exactly.
            t.CustomCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        }, gameObject);

        Host.RunSeconds(1.1f);

        Color color = gameObject.GetComponent<Renderer>().material.GetColor("_Color");
        Assert.Equal(new[] { 1f, 0.5f, 0f }, new[] { color.r, color.g, color.b });
        Assert.NotSame(shared, tween.material);
        // Play(true) runs backward from the end: after 0.25 s on the straight curve, red is about
        // 0.75.
        tween.Play(true);
        Host.RunSeconds(0.25f);
        Assert.InRange(tween.material.GetColor("_Color").r, 0.7f, 0.8f);
    }

    [Fact]
    public void Rules_ReverseLoopInitDeltaDelayAndStop()
    {
        var reversed = Activate<RTweenScale>(t => t.To = new Vector3(2f, 2f, 2f));
        var looping = Activate<RTweenScale>(t =>
        {
            t.To = new Vector3(2f, 2f, 2f);
            t.loop = true;
        });
        var halfway = Activate<RTweenScale>(t =>
        {
            t.To = new Vector3(2f, 2f, 2f);
            t.InitDelta = 0.5f;
        });
        var delayed = Activate<RTweenScale>(t =>
        {
            t.To = new Vector3(2f, 2f, 2f);
            t.Delay = 0.5f;
        });
        var stopped = Activate<RTweenScale>(t => t.To = new Vector3(2f, 2f, 2f));

        // From is left unset here and the scale runs from 0 to 2, so InitDelta 0.5 puts the
        // halfway tween at 1 straight after activation.
        AssertNear(new Vector3(1f, 1f, 1f), halfway.transform.localScale);
        Host.RunSeconds(0.4f);
        // During its 0.5 s delay the delayed tween applies nothing, and the object keeps its
        // original scale of 1.
        Assert.Equal(1f, delayed.transform.localScale.x);
        Host.RunSeconds(0.1f);
        // At 0.5 s the stopped tween is halfway at scale 1 and stays there, as checked after 0.55
        // s more.
        stopped.Stop();
        AssertNear(new Vector3(2f, 2f, 2f), halfway.transform.localScale);
        Host.RunSeconds(0.55f);
        // At 1.05 s the reversed tween has finished at 2; played backward, it reaches 0 one second
        // later.
        reversed.Play(true);
        AssertNear(new Vector3(1f, 1f, 1f), stopped.transform.localScale);
        // Past its end the looping tween turns around and runs backward, so it is near 0 a second
        // later; a wider 0.2 tolerance allows for where the turn falls.
        Assert.True(looping.reversing);
        // The delayed tween started at 0.5 s, so 0.55 s into a 0-to-2 run gives 1.1.
        AssertNear(new Vector3(1.1f, 1.1f, 1.1f), delayed.transform.localScale);
        Host.RunSeconds(1f);
        AssertNear(Vector3.zero, reversed.transform.localScale);
        AssertNear(Vector3.zero, looping.transform.localScale, 0.2f);
        AssertNear(new Vector3(2f, 2f, 2f), delayed.transform.localScale);
    }

    [Fact]
    public void GoTo_SetsEachTweenAtThatPoint()
    {
        var moved = new GameObject("Tween");
        moved.transform.position = new Vector3(1f, 0f, 0f);
        var position = Activate<RTweenPosition>(t =>
        {
            t.playOnInit = false;
            t.To = new Vector3(4f, 0f, 0f);
        }, moved);
        var rotation = Activate<RTweenRotation>(t =>
        {
            t.playOnInit = false;
            t.To = 90f;
            t.Axis = new Vector3(0f, 1f, 0f);
        });
        var quaternion = Activate<RTweenRotationQuaternion>(t =>
        {
            t.playOnInit = false;
            t.To = new Vector3(0f, 90f, 0f);
        });
        var scale = Activate<RTweenScale>(t =>
        {
            t.playOnInit = false;
            t.To = new Vector3(2f, 2f, 2f);
        });
        var material = Activate<RTweenMaterialParam>(t =>
        {
            t.playOnInit = false;
            t.material = new Material();
            t.To = new Color(1f, 1f, 1f);
        });

        // Relative move: start (1,0,0) plus 0.25 of (4,0,0) gives (2,0,0).
        position.GoTo(0.25f);
        rotation.GoTo(1f);
        quaternion.GoTo(1f);
        scale.GoTo(0.5f);
        // With PropertyName unset the color lands on _TintColor, and halfway toward white gives
        // red 0.5.
        material.GoTo(0.5f);

        AssertNear(new Vector3(2f, 0f, 0f), position.transform.position);
        AssertNear(new Vector3(1f, 0f, 0f), rotation.transform.rotation * Forward);
        AssertNear(new Vector3(1f, 0f, 0f), quaternion.transform.localRotation * Forward);
        AssertNear(Vector3.one, scale.transform.localScale);
        Assert.Equal(0.5f, material.material.GetColor("_TintColor").r, 3);
    }

    [Fact]
    public void CustomCurve_DrivesThePositionAndScale()
    {
        // The curve reaches 1 at t = 0.5 and stays there, so at 0.5 s both tweens already sit at
        // To: position (2,0,0) and scale 2.
        var curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 1f));
        var tween = Activate<RTweenPosition>(t =>
        {
            t.Relative = false;
            t.To = new Vector3(2f, 0f, 0f);
            t.EasingFunction = EasingType.Custom;
            t.CustomCurve = curve;
        });
        var scale = Activate<RTweenScale>(t =>
        {
            t.To = new Vector3(2f, 2f, 2f);
            t.EasingFunction = EasingType.Custom;
            t.CustomCurve = curve;
        });

        Host.RunSeconds(0.5f);

        AssertNear(new Vector3(2f, 0f, 0f), tween.transform.position);
        AssertNear(new Vector3(2f, 2f, 2f), scale.transform.localScale);
    }
}
