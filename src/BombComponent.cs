/*
 * Bomb cell element: spawning also shows its jar, and destruction hides the effect, glow and jar
 * objects before calling OnDespawned.
 */
using FourCrush.Scenes.Game;

public class BombComponent : NightModeCellElement
{
    protected override void OnSpawn()
    {
        base.OnSpawn();
        _jar.SetActive(true);
    }

    protected override void OnDestroyed()
    {
        _vfx.SetActive(false);
        _glow.SetActive(false);
        _jar.SetActive(false);
        OnDespawned();
    }
}
