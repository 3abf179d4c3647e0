public enum ControllerType
{
    Keyboard,
    Joystick
}
