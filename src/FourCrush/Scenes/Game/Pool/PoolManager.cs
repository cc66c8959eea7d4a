/*
 * Owns one PoolContainer per prefab name, all parented under a scene object named "[POOL]".
 * Initialize must run before Spawn, because it creates the dictionary and precaches instances for
 * the jar, bomb, booster and score text prefabs. Spawn gets a prefab name either directly or from
 * a cell type and element type through PrefabConstructor. For a name not yet seen, it creates a
 * container holding one instance.
 */
#region USING_DIRECTIVES

using System.Collections.Generic;
using FourCrush.Scenes.Game.States;
using UnityEngine;

#endregion

namespace FourCrush.Scenes.Game.Pool {
public class PoolManager {
	#region MEMBERS

	private Dictionary<string, PoolContainer> _poolContainers;
	private Transform _poolsTransform;
	#endregion

	public bool IsInitialized { get; private set; }

	#region METHODS

	public void Initialize() {

		// An existing "[POOL]" object in the scene is reused, so that pools created more than once
		// share one parent.
		var parentObj = GameObject.Find("[POOL]") ?? new GameObject("[POOL]");

		_poolsTransform = parentObj.transform;
		_poolContainers = new Dictionary<string, PoolContainer>();

		// Jars are precached twenty per color, and every other kind two.
		AddPoolContainer("JAR_BLUE", 20);
		AddPoolContainer("JAR_GREEN", 20);
		AddPoolContainer("JAR_RED", 20);
		AddPoolContainer("JAR_GREY", 20);

		AddPoolContainer("CROSS_BLUE", 2);
		AddPoolContainer("CROSS_GREEN", 2);
		AddPoolContainer("CROSS_GREY", 2);
		AddPoolContainer("CROSS_RED", 2);

		AddPoolContainer("HOR_BLUE", 2);
		AddPoolContainer("HOR_GREEN", 2);
		AddPoolContainer("HOR_GREY", 2);
		AddPoolContainer("HOR_RED", 2);

		AddPoolContainer("VER_BLUE", 2);
		AddPoolContainer("VER_GREEN", 2);
		AddPoolContainer("VER_GREY", 2);
		AddPoolContainer("VER_RED", 2);

		AddPoolContainer("BOMB_BLUE", 2);
		AddPoolContainer("BOMB_GREEN", 2);
		AddPoolContainer("BOMB_GREY", 2);
		AddPoolContainer("BOMB_RED", 2);

		AddPoolContainer("BOMB_BOOSTER", 2);

		AddPoolContainer("SCORE_TEXT", 2);

		IsInitialized = true;
	}

	public void Release() {

	}

	/// <summary>
	/// Spawn element with current prefab and transform
	/// </summary>
	/// <typeparam name="T">PoolElement class</typeparam>
	/// <returns>Instantiated element</returns>
	public T Spawn<T>(string prefabName, Transform parent) where T : PoolElement, new() {
		PoolContainer container = null;

		// An unknown name gets a new pool with one precached instance, which the Spawn call below
		// then pops.
		if(false == _poolContainers.ContainsKey(prefabName)) {
			container = AddPoolContainer(prefabName, 1);
		}
		else {
			container = _poolContainers[prefabName];
		}

		return container.Spawn<T>(parent);
	}

	public T Spawn<T>(
			CellType cellType, ElementType elementType, Transform parent)
			where T : PoolElement, new() {
		var prefabName = PrefabConstructor.CreatePrefabName(
				cellType, elementType);

		if(string.IsNullOrEmpty(prefabName)) {
			// Cell types with no mapping give an empty name, so the caller gets null and no
			// instance is created. GameInitializationState checks for that null.
			return null;
		}

		return Spawn<T>(prefabName, parent);
	}

	/// <summary>
	/// Add new pool for drag-able element
	/// </summary>
	/// <param name="prefabName"></param>
	/// <param name="preCachedNumber">Precache new obj to pool, default = 1</param>
	/// <returns></returns>
	private PoolContainer AddPoolContainer(string prefabName, int preCachedNumber = 1) {

		PoolContainer container = new PoolContainer();
		container.Initialize(prefabName, _poolsTransform, preCachedNumber);

		// Dictionary.Add throws on a duplicate name, which is why Spawn checks ContainsKey before
		// adding.
		_poolContainers.Add(prefabName, container);

		return container;
	}
	#endregion
}
}
