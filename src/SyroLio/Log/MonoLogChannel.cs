/*
 * Channel names that MonoLog prints in brackets before each message.
 */
namespace SyroLio.Log
{
    public enum MonoLogChannel
    {
        Core,
        DeepDraratorCore,
        UI,
        Scene
    }
}
