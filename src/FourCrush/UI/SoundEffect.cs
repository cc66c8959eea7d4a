/*
 * Sound effect names; each name is also its clip's file name.
 */
namespace FourCrush.UI
{
    public enum SoundEffect
    {
        Button,
        Destroy,
        Figure,
        GameOver
    }
}
