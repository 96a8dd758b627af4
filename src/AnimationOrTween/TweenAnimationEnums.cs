namespace AnimationOrTween {
/// <summary>
/// Direction the tween should take.
/// </summary>

public enum Direction
{
    /// <summary>
    /// The values -1, 0 and 1 work as a sign for playback direction.
    /// </summary>
    Reverse = -1,
    Toggle = 0,
    Forward = 1,
}


/// <summary>
/// Event that will trigger the tweening process.
/// </summary>

public enum Trigger
{
    OnClick, // Unity3D standard
    OnHover, // Unity3D standard
    OnPress, // Unity3D standard
    /// <summary>
    /// These split a standard event into its true and false states.
    /// </summary>
    OnHoverTrue,
    OnHoverFalse,
    OnPressTrue,
    OnPressFalse,
    OnActivate,
    OnActivateTrue,
    OnActivateFalse,
    OnDoubleClick,
    OnSelect,
    OnSelectTrue,
    OnSelectFalse,
}


/// <summary>
/// Enable condition ensures that the UI elements are given a chance to initialize before playback.
/// </summary>

public enum EnableCondition
{
    DoNothing, // Do not change the current enabled state of the target
    EnableThenPlay, // Enable the target(s) first, then play animation(s) after, keep enabled after animation ends
}


/// <summary>
/// Disable condition makes it possible to automate behaviour based on the direction of animation.
/// </summary>

public enum DisableCondition
{
    /// <summary>
    /// Values match Direction, so a Direction value can be compared with them directly.
    /// </summary>
    DisableAfterReverse = -1, // Disable when playing in reverse
    DoNotDisable = 0, // Do nothing when playback is complete
    DisableAfterForward = 1, // Disable when playing forward
}
}
