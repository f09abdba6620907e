/*
 * How the player aims and shoots. Gyroscope is 0, the mode GamepadInput falls back to.
 */
public enum ControlType
{
    Gyroscope = 0,
    Gamepad,
    Web
}
