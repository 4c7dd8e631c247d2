using UnityEngine;
using UnityEngine.UI;
using Veltalin.InputSystem;
using Veltalin.InputSystem.UIDebugRepresentation;
using Veltalin.InputSystem.UIRepresentation;
using Xunit;

public class InputDampeningTests : SceneTest
{
    [Fact]
    public void HeldStickGivesAxesTimesSpeedThenDecays()
    {
        FollowableJoystick stick = Stick();
        InputDampening dampening = Host.Create<InputDampening>(("joystick", stick));

        Drag(250f, 530f);
        Vector3 held = dampening.GetMovingVector(2f);
        Assert.Equal(2f * stick.Horizontal, held.x);
        Assert.Equal(2f * stick.Vertical, held.z);

        Host.Step(Frame, At(TouchPhase.Ended, 250f, 530f));
        Assert.Equal(held.x * 0.92f, dampening.GetMovingVector(2f).x, 5);
        Assert.Equal(held.x * 0.92f * 0.92f, dampening.GetMovingVector(2f).x, 5);
    }

    [Fact]
    public void AllowVelocityScalesByVelocityOfAtLeastOne()
    {
        FollowableJoystick stick = Stick();
        InputDampening dampening = Host.Create<InputDampening>(("joystick", stick), ("allowVelocity", true));

        Drag(150f, 500f);
        Assert.Equal(stick.Horizontal, dampening.GetMovingVector(1f).x);

        Host.Step(Frame, At(TouchPhase.Moved, 400f, 500f));
        Assert.Equal(stick.Velocity, dampening.GetMovingVector(1f).x, 4);
    }
}

public class InputManagerTests : SceneTest
{
    [Fact]
    public void LocksUnlocksAndResetsEveryRegisteredStick()
    {
        InputManager manager = Host.Create<InputManager>();
        FollowableJoystick stick = Stick();
        InputDampening dampening = Host.Create<InputDampening>(("joystick", stick));

        Drag(250f, 500f);
        Assert.Equal(1f, dampening.GetMovingVector(1f).x);

        manager.EnableJoysticks(false);
        Assert.Equal(0f, dampening.GetMovingVector(1f).x);
        Drag(250f, 500f);
        Assert.Equal(0f, stick.Horizontal);

        manager.EnableJoysticks(true);
        Drag(250f, 500f);
        Assert.Equal(1f, dampening.GetMovingVector(1f).x);

        manager.ResetJoysticks();
        Assert.Equal(0f, stick.Horizontal);
        Assert.Equal(0f, dampening.InputVector.x);
    }
}

public class JoystickDisplayTests : SceneTest
{
    [Fact]
    public void StickImageMovesAndFadesWithTheInputUntilReset()
    {
        Image background = Host.Create<Image>(("color", new Color(1f, 1f, 1f, 0.8f)));
        Image image = Host.Create<Image>();
        image.transform.localPosition = new Vector3(5f, 7f, 0f);
        UIJoystickReference display = Host.Create<UIJoystickReference>(("background", background), ("stick", image));

        display.UpdateStickPosition(new Vector2(0.5f, -0.25f));
        Assert.Equal(new Vector2(20f, -0.5f), (Vector2)image.transform.localPosition);
        Assert.Equal(0.4f, background.color.a, 5);
        Assert.Equal(0.5f, image.color.a, 5);

        // Alpha only goes down until a reset forces it back.
        display.UpdateStickPosition(new Vector2(0.1f, 0f));
        Assert.Equal(0.5f, image.color.a, 5);

        // Disabled and enabled again while deflected and faded, it keeps its rest position and alpha.
        display.enabled = false;
        display.enabled = true;

        display.ResetStickPosition();
        Assert.Equal(new Vector2(5f, 7f), (Vector2)image.transform.localPosition);
        Assert.Equal(0.8f, background.color.a, 5);
        Assert.Equal(1f, image.color.a, 5);
    }

    [Fact]
    public void DebugReadoutShowsTheValuesUntilReset()
    {
        Text horizontal = Host.Create<Text>();
        Text vertical = Host.Create<Text>();
        UIDebugJoystickRef display = Host.Create<UIDebugJoystickRef>(("horiText", horizontal), ("vertiText", vertical));

        display.UpdateStickPosition(new Vector2(0.5f, -0.25f));
        Assert.Equal(string.Empty + 0.5f, horizontal.text);
        Assert.Equal(string.Empty + -0.25f, vertical.text);

        display.ResetStickPosition();
        Assert.Equal(string.Empty, horizontal.text + vertical.text);
    }
}
