using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Veltalin.InputSystem;
using Xunit;

// The engine stand-in keeps one scene and one set of touches, as Unity does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads a scene on a 1920 x 1080 screen, where a stick's dead zone is 27 pixels, its
/// range 108 and its origin follows beyond 154.44.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected const float Frame = 1f / 60f;

    protected readonly EventSystem events;

    protected SceneTest()
    {
        Screen.SetResolution(1920, 1080, true);
        events = Host.Create<EventSystem>();
    }

    public virtual void Dispose()
    {
        Host.UnloadScene();
    }

    protected static Touch At(TouchPhase _phase, float _x, float _y, int _fingerId = 0)
    {
        Touch touch = new Touch();
        touch.phase = _phase;
        touch.position = new Vector2(_x, _y);
        touch.fingerId = _fingerId;
        return touch;
    }

    protected static FollowableJoystick Stick(params (string, object)[] _fields)
    {
        return Host.Create<FollowableJoystick>(_fields);
    }

    /// <summary>
    /// A finger that begins at (100, 500) and moves to (_x, _y).
    /// </summary>
    protected static void Drag(float _x, float _y)
    {
        Host.Step(Frame, At(TouchPhase.Began, 100f, 500f));
        Host.Step(Frame, At(TouchPhase.Moved, _x, _y));
    }
}
