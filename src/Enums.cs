/// <summary>
/// Special powers; Account casts 0..Length-1, so the values stay contiguous from 0.
/// </summary>
public enum SpecialType
{
    Airstrike,
    Flamethrower,
    Armor
}

public enum PickupType
{
    Gold,
    Cash,
    Airstrike,
    Flamethrower,
    Repair
}

public enum CurrencyType
{
    Gold,
    Cash
}

public enum ControlType
{
    Buttons,
    Joystick
}

public enum ThrottleType
{
    Slider,
    Joystick
}
