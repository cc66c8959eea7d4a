/*
 * Keeps a stack of inactive instances of one prefab, loaded from Resources under "GameAssets/",
 * and creates a new instance whenever the stack is empty. Initialize must run first, because it
 * creates the holder object and the stack that Spawn and the despawn callback both use. Spawn
 * moves an instance under the caller's transform, resets its layout, subscribes to its Despawned
 * event and activates it. On despawn the callback unsubscribes, moves the instance back under the
 * holder and pushes it for reuse.
 */
#region USING_DIRECTIVES

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#endregion

namespace FourCrush.Scenes.Game.Pool {


/// <summary>
/// 1 container - 1 pool
/// </summary>
public class PoolContainer {
	#region MEMBERS

	private Transform _poolTransform;
	private Stack<PoolElement> _cachedElements;

	private string _prefabName;
	private PoolElement _cachePrefab;

	#endregion


	#region METHODS

	public void Initialize(string prefabName, Transform parent, int precacheNumber) {
		_prefabName = prefabName;

		_poolTransform = new GameObject(string.Format("[POOL - {0}]", _prefabName)).transform;
		_poolTransform.SetParent(parent);
		_cachedElements = new Stack<PoolElement>();

		for(int index = 0, count = precacheNumber; index < count; index++) {
			_cachedElements.Push(CacheElement(_poolTransform));
		}
	}

	public T Spawn<T>(Transform parent)
			where T : PoolElement, new() {

		T element = null;

		if(!_cachedElements.Any()) {
			// The cast to T throws InvalidCastException if the prefab's component is not a T.
			element = (T)CacheElement(_poolTransform);
		}
		else {
			element = (T)_cachedElements.Pop();
		}

		element.Rect.SetParent(parent);
		element.Rect.localScale = Vector3.one;
		element.Rect.anchoredPosition3D = Vector3.zero;
		element.Rect.offsetMax = Vector3.zero;
		element.Rect.offsetMin = Vector3.zero;
		element.Despawned += OnElementDespawned;
		element.Spawn();

		return element;
	}
	#endregion

	#region CALLBACKS

	private void OnElementDespawned(PoolElement element) {
		// Unsubscribing keeps a reused element from carrying a second handler into its next Spawn,
		// which would push it onto the stack twice.
		element.Despawned -= OnElementDespawned;
		element.Rect.SetParent(_poolTransform);
		_cachedElements.Push(element);
	}
	#endregion

	#region UTILITIES

	private PoolElement CacheElement(Transform parent) {

		// The prefab is loaded once, on first need, and reused for every later instance.
		if(null == _cachePrefab) {
			_cachePrefab = Resources.Load<PoolElement>(string.Format("GameAssets/{0}", _prefabName));
		}

		var element = Object.Instantiate(_cachePrefab);
		element.transform.parent = parent;
		return element;
	}
	#endregion
}
}
