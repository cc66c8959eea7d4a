/*
 * Enum of the app's two modes, day and night.
 */
namespace FourCrush.App
{
    public enum Mode
    {
        Day,
        Night
    }
}
