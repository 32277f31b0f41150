/// <summary>
/// A callback that receives one int value and returns nothing.
/// </summary>
public delegate void ValueChangedEvent (int value) ;
