// Replacement for the ObjectPool script: spawned copies of prefabs are recycled (deactivated, kept under the pool) and reused.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ObjectPool : MonoBehaviour {
	[Serializable]
	public class StartupPool {
		public GameObject prefab;
	}

	public static ObjectPool instance;

	/// <summary>
	/// The game picks prefabs by index in this array.
	/// </summary>
	public StartupPool[] startupPools;

	// The prefab of every copy the pool made, and the recycled copies waiting for reuse.
	private readonly Dictionary<GameObject, GameObject> prefabOfCopy = new Dictionary<GameObject, GameObject>();
	private readonly Dictionary<GameObject, List<GameObject>> waiting = new Dictionary<GameObject, List<GameObject>>();

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Reuses a recycled copy of the prefab when one waits, placed before it is made active again,
	/// else makes a new one there; either way it keeps its world place under the parent.
	/// </summary>
	internal GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation) {
		GameObject copy;
		List<GameObject> copies;
		if (waiting.TryGetValue(prefab, out copies) && copies.Count > 0) {
			copy = copies[copies.Count - 1];
			copies.RemoveAt(copies.Count - 1);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
		} else {
			copy = Object.Instantiate(prefab, position, rotation);
			prefabOfCopy[copy] = prefab;
		}
		copy.transform.SetParent(parent);
		copy.SetActive(true);
		return copy;
	}

	/// <summary>
	/// A copy already waiting is left as it is; an object the pool did not make is destroyed.
	/// </summary>
	internal void Recycle(GameObject obj) {
		GameObject prefab;
		if (!prefabOfCopy.TryGetValue(obj, out prefab)) {
			Object.Destroy(obj);
			return;
		}
		List<GameObject> copies;
		if (!waiting.TryGetValue(prefab, out copies)) {
			copies = new List<GameObject>();
			waiting[prefab] = copies;
		}
		if (copies.Contains(obj)) {
			return;
		}
		obj.SetActive(false);
		obj.transform.SetParent(transform);
		copies.Add(obj);
	}
}

public static class ObjectPoolExtensions {
	public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position, Quaternion rotation) {
		return ObjectPool.instance.Spawn(prefab, parent, position, rotation);
	}

	public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation) {
		return ObjectPool.instance.Spawn(prefab, null, position, rotation);
	}

	public static void Recycle(this GameObject obj) {
		ObjectPool.instance.Recycle(obj);
	}
}
