/*
 * Base for pooled UI elements. Spawn activates the object and raises Spawned, and Despawn
 * deactivates it and raises Despawned, which PoolContainer uses to take it back. Destroy only
 * raises ActionStarted. Subclasses change the activation steps by overriding OnSpawn and
 * OnDespawn.
 */
#region USING_DIRECTIVES

using System;
using UnityEngine;

#endregion

namespace FourCrush.Scenes.Game.Pool {


/// <summary>
/// Base implementation of pooled element
/// </summary>
public class PoolElement : MonoBehaviour, IPoolable {
	public Type type { get; set; }

	#region MEMBERS

	private RectTransform _rect;

	/// <summary>
	/// The RectTransform is looked up on first access and cached for later reads.
	/// </summary>
	public RectTransform Rect {
		get {
			if(null == _rect) {
				_rect = GetComponent<RectTransform>();
			}

			return _rect;
		}
	}
	#endregion

	#region EVENTS

	public event Action<PoolElement> Despawned;

	public event Action<PoolElement> Spawned;

	public event Action<PoolElement> ActionStarted;
	#endregion

	#region TRIGGER_METHODS

	public void Despawn() {
		OnDespawn();
	}

	public void Spawn() {
		OnSpawn();
	}

	public virtual void Destroy() {
		ActionStarted.SafeInvoke(this);
	}
	#endregion

	#region METHODS

	protected virtual void OnSpawn() {
		gameObject.SetActive(true);
		Spawned?.Invoke(this);
	}

	protected virtual void OnDespawn() {
		gameObject.SetActive(false);
		OnDespawned();
	}

	protected void OnDespawned() {
		Despawned?.Invoke(this);
	}
	#endregion
}
}
