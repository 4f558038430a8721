/*
 * Marks a screen or object that takes joystick control.
 */
namespace EvtaRio.Library
{
    public interface IJoystickController
    {
    }
}
