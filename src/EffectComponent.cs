/*
 * Pooled base for visual effect components; spawning defers entirely to BaseComponent.
 */
using FourCrush.Scenes.Game;

public class EffectComponent : BaseComponent
{
    protected override void OnSpawn()
    {
        base.OnSpawn();
    }
}
