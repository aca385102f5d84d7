/// <summary>
/// Callback signatures for a changed on/off state or a changed integer value.
/// </summary>
public delegate void StateChangedEvent(bool value);

public delegate void ValueChangedEvent(int value);
