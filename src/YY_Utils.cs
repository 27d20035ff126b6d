using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 对象池与全局协程
/// Named pools of reusable objects: Spawn hands out a switched-off copy of the prefab that was given
/// back to the same pool with DeSpawn, or makes a new one. Copies live in the scene, so a level load
/// removes them and the pool forgets them. StartCoroutine runs a coroutine on a hidden object kept
/// across level loads, for classes that are not MonoBehaviours.
/// </summary>
public static class YY_Utils
{
    private class PoolRunner : MonoBehaviour { }

    private static PoolRunner runner;

    //池名 -> 预制件 -> 回收的对象
    private static readonly Dictionary<string, Dictionary<GameObject, List<GameObject>>> pools =
        new Dictionary<string, Dictionary<GameObject, List<GameObject>>>();

    //对象 -> 生成它的预制件
    private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(string pool, GameObject prefab, Vector3 position, Quaternion rotation)
    {
        List<GameObject> free = FreeList(pool, prefab);
        free.RemoveAll(go => go == null);
        if (free.Count > 0)
        {
            GameObject reused = free[0];
            free.RemoveAt(0);
            reused.transform.position = position;
            reused.transform.rotation = rotation;
            reused.SetActive(true);
            return reused;
        }

        GameObject made = (GameObject)Object.Instantiate(prefab, position, rotation);
        foreach (GameObject dead in new List<GameObject>(prefabOf.Keys))
        {
            if (dead == null) prefabOf.Remove(dead);
        }
        prefabOf[made] = prefab;
        return made;
    }

    /// <summary>
    /// Switches the object off and keeps it for the next Spawn of its prefab from this pool; an object
    /// the pools did not make is destroyed.
    /// </summary>
    public static void DeSpawn(string pool, GameObject go)
    {
        if (go == null) return;
        GameObject prefab;
        if (!prefabOf.TryGetValue(go, out prefab))
        {
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        List<GameObject> free = FreeList(pool, prefab);
        if (!free.Contains(go)) free.Add(go);
    }

    public static Coroutine StartCoroutine(IEnumerator routine)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("YY_Utils");
            go.hideFlags = HideFlags.HideInHierarchy;
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<PoolRunner>();
        }
        return runner.StartCoroutine(routine);
    }

    private static List<GameObject> FreeList(string pool, GameObject prefab)
    {
        Dictionary<GameObject, List<GameObject>> byPrefab;
        if (!pools.TryGetValue(pool, out byPrefab))
        {
            pools[pool] = byPrefab = new Dictionary<GameObject, List<GameObject>>();
        }
        List<GameObject> free;
        if (!byPrefab.TryGetValue(prefab, out free))
        {
            byPrefab[prefab] = free = new List<GameObject>();
        }
        return free;
    }
}
