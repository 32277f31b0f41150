/// <summary>
/// Delegate type for callbacks that receive a single boolean value.
/// </summary>
public delegate void StateChangedEvent (bool value) ;
