/*
 * Empty marker interface that declares no members.
 */
namespace FourCrush.Scenes.Game.Pool
{
    public interface IPoolable
    {
    }
}
