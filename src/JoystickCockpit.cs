/// <summary>
/// The cockpit stick an aircraft has, which picks its HUD instruments.
/// </summary>
public enum JoystickCockpit
{
    JOYSTICK_CESSNA,
    JOYSTICK_AIRBUS,
    JOYSTICK_BOEING
}
