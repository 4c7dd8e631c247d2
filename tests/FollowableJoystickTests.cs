using UnityEngine;
using UnityEngine.UI;
using Veltalin.InputSystem;
using Veltalin.InputSystem.UIRepresentation;
using Xunit;

public class FollowableJoystickTests : SceneTest
{
    [Fact]
    public void TouchInsideTheRectGivesAClampedAxisUntilLifted()
    {
        FollowableJoystick stick = Stick();

        Drag(250f, 500f);
        Assert.Equal(1f, stick.Horizontal);
        Assert.Equal(0f, stick.Vertical);

        Host.Step(Frame, At(TouchPhase.Ended, 250f, 500f));
        Assert.False(stick.IsActive);
        Assert.Equal(Vector2.zero, stick.InputDirection);
    }

    [Fact]
    public void TouchBeginningOutsideTheRectIsIgnored()
    {
        FollowableJoystick stick = Stick(("screenLimitations", new Rect(0.5f, 0f, 0.5f, 1f)));

        Drag(250f, 500f);

        Assert.False(stick.IsActive);
        Assert.Equal(0f, stick.Horizontal);
    }

    [Fact]
    public void MoveInsideTheDeadZoneGivesZero()
    {
        FollowableJoystick stick = Stick();

        Drag(120f, 510f);

        Assert.True(stick.IsActive);
        Assert.Equal(Vector2.zero, stick.InputDirection);
    }

    [Fact]
    public void VectorCutWithAbsoluteAxesCutsTheSmallAxis()
    {
        FollowableJoystick stick = Stick(("vectorCut", true), ("absoluteAxes", true));

        Drag(50f, 515f);

        Assert.Equal(-1f, stick.Horizontal);
        Assert.Equal(0f, stick.Vertical);
    }

    [Fact]
    public void RawFollowGivesTheMovementSinceTheLastFrame()
    {
        FollowableJoystick stick = Stick(("rawFollow", true));

        Drag(150f, 500f);
        Host.Step(Frame, At(TouchPhase.Moved, 160f, 500f));

        Assert.Equal(10f * 1.01f / 108f, stick.Horizontal, 4);
    }

    [Fact]
    public void OriginFollowsAFingerBeyondRange()
    {
        FollowableJoystick stick = Stick();

        Drag(400f, 500f);
        Assert.True(stick.IsFollowing);
        // The origin moved a tenth of the way (deltaTime x followSpeed) from 100 to 400.
        Assert.Equal(270f / 108f, stick.Velocity, 4);

        Host.Step(Frame, At(TouchPhase.Moved, 200f, 500f));
        Assert.False(stick.IsFollowing);
    }

    [Fact]
    public void SecondFingerIsIgnoredWhileTheFirstHoldsTheStick()
    {
        FollowableJoystick stick = Stick();

        Host.Step(Frame, At(TouchPhase.Began, 100f, 500f, 0));
        Host.Step(Frame, At(TouchPhase.Stationary, 100f, 500f, 0), At(TouchPhase.Began, 200f, 500f, 1));
        Host.Step(Frame, At(TouchPhase.Stationary, 100f, 500f, 0), At(TouchPhase.Moved, 400f, 500f, 1));
        Assert.Equal(0f, stick.Horizontal);

        Host.Step(Frame, At(TouchPhase.Moved, 250f, 500f, 0), At(TouchPhase.Moved, 400f, 500f, 1));
        Assert.Equal(1f, stick.Horizontal);
    }

    [Fact]
    public void AllowLivingGlidesBackAfterRelease()
    {
        FollowableJoystick stick = Stick(("allowLiving", true));

        Drag(200f, 500f);
        Host.Step(Frame, At(TouchPhase.Ended, 200f, 500f));
        Assert.Equal(100f * 1.01f / 108f, stick.Horizontal, 4);

        Host.Step(Frame);
        Assert.Equal(90f * 1.01f / 108f, stick.Horizontal, 4);

        // Within 0.05 pixels the vectors reset to exactly zero.
        for (int i = 0; i < 100; i++) { Host.Step(Frame); }
        Assert.Equal(0f, stick.Velocity);
    }

    [Fact]
    public void HandledExternalGlidesOnlyThroughManipulatedFollow()
    {
        FollowableJoystick stick = Stick(("allowLiving", true), ("handledExternal", true));

        Drag(200f, 500f);
        Host.Step(Frame, At(TouchPhase.Ended, 200f, 500f));
        Host.Step(Frame);
        Assert.Equal(100f * 1.01f / 108f, stick.Horizontal, 4);

        stick.ManipulatedFollow(1f);
        Assert.Equal(90f * 1.01f / 108f, stick.Horizontal, 4);

        // Within 0.05 pixels the origin snaps onto the finger.
        for (int i = 0; i < 100; i++) { stick.ManipulatedFollow(1f); }
        Assert.Equal(0f, stick.Horizontal);
    }

    [Fact]
    public void LockHidesTheDisplaysImages()
    {
        Image background = Host.Create<Image>();
        Image image = Host.Create<Image>();
        UIJoystickReference display = Host.Create<UIJoystickReference>(("background", background), ("stick", image));
        FollowableJoystick stick = Stick(("uiReference", display));

        stick.EnableJoystick(false);
        Assert.False(background.enabled || image.enabled);

        stick.EnableJoystick(true);
        Assert.True(background.enabled && image.enabled);
    }
}
