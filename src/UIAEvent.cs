/// <summary>
/// Two values, one for animating in and one for animating out.
/// </summary>
public enum UIAEvent { UIAIn, UIAOut }
