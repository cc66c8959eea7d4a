/*
 * Music theme keys for the sound manager; no values are declared.
 */
namespace FourCrush.UI
{
    public enum MusicTheme
    {
    }
}
