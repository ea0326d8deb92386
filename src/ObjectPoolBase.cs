/*
 * Holds a per-type singleton of GameObject pools, one list per PoolData entry and keyed by that
 * entry's index. LoadPoolObject creates prepare_count inactive instances for each entry.
 * GetPooledObject reuses the first inactive instance, or grows the list up to max_count. When
 * m_reflesh_interval is positive, coroutines started in OnEnable periodically destroy inactive
 * instances beyond prepare_count. Those coroutines stop in OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExtensionMethods;

[Serializable]
public class PoolData
{
    /// <summary>
    /// Template instantiated for this pool.
    /// </summary>
    public GameObject prefab;
    /// <summary>
    /// Upper bound on the number of instances GetPooledObject will create for this pool.
    /// </summary>
    public int max_count;
    /// <summary>
    /// Number of instances created up front, and the size the refresh trims back to.
    /// </summary>
    public int prepare_count;
}

public class ObjectPoolBase<Type> : MonoBehaviour where Type : MonoBehaviour
{
    private static Type s_Instance;
    [SerializeField]
    protected PoolData[] m_pool_data;
    [SerializeField]
    protected float m_reflesh_interval;
    /// <summary>
    /// Filled by LoadPoolObject, which must run before any get, release or trim call.
    /// </summary>
    protected Dictionary<int, List<GameObject>> pool_obj;

    public static Type Instance
    {
        get { return s_Instance; }
    }

    void Awake()
    {
        // A later copy destroys its own GameObject, so the first instance remains the singleton.
        if (s_Instance != null)
        {
            UnityEngine.GameObject.Destroy(gameObject);
            return;
        }
        s_Instance = this as Type;

        // If this component is not of Type, the cast gives null and the object is destroyed.
        if (s_Instance == null)
        {
            UnityEngine.GameObject.Destroy(gameObject);
            return;
        }

        OnSingletonAwake();
    }

    public virtual void LoadPoolObject()
    {
        pool_obj = new Dictionary<int, List<GameObject>>(m_pool_data.Length);

        for (int i = 0; i < m_pool_data.Length; i++)
        {
            GameObject prefab = m_pool_data[i].prefab;
            var prepare_count = m_pool_data[i].prepare_count;
            var max_count = m_pool_data[i].max_count;

            // The list is created with max_count capacity, but prepare_count is not checked
            // against max_count.
            pool_obj.Add(i, new List<GameObject>(max_count));

            for (int j = 0; j < prepare_count; j++)
            {
                GameObject add_obj = Instantiate(prefab) as GameObject;
                add_obj.transform.parent = this.transform;
                add_obj.transform.localPosition = Vector3.zero;
                add_obj.transform.localRotation = Quaternion.identity;
                add_obj.transform.localScale = Vector3.one;
				add_obj.SetActive(false);
				pool_obj[i].Add(add_obj);
            }
        }
    }

    public virtual GameObject GetPooledObject()
    {
        return GetPooledObject(0);
    }

    public virtual GameObject GetPooledObject(int index)
    {
        List<GameObject> target_pool_obj = pool_obj[index];
        // Activation is what marks an object as in use, so a caller returns it simply by
        // deactivating it.
        foreach (GameObject obj in target_pool_obj)
        {
            if (!obj.activeSelf)
            {
                obj.SetActive(true);
                return obj;
            }
        }

        var prefab = m_pool_data[index].prefab;
        var max_count = m_pool_data[index].max_count;

        if (target_pool_obj.Count < max_count)
        {
            GameObject add_obj = Instantiate(prefab) as GameObject;
            add_obj.transform.parent = this.transform;
            add_obj.transform.localPosition = Vector3.zero;
            add_obj.transform.localRotation = Quaternion.identity;
            add_obj.transform.localScale = Vector3.one;
            add_obj.SetActive(true);
            target_pool_obj.Add(add_obj);
            return add_obj;
        }

        // A full pool with every object active returns null, so callers must handle that.
        return null;
    }

    public virtual void Relase(int index)
    {
        List<GameObject> target_pool_obj = pool_obj[index];
        foreach (GameObject obj in target_pool_obj)
        {
            // Deactivates every object in the pool, in use or not, without destroying any.
            obj.SetActive(false);
        }
    }

    public virtual void RelaseAll()
    {
        foreach (List<GameObject> target_pool_obj in pool_obj.Values)
        {
            foreach (GameObject obj in target_pool_obj)
            {
                obj.SetActive(false);
            }
        }
    }

    protected virtual void OnSingletonAwake()
    {
    }
    
    protected virtual void OnEnable()
    {
        // An interval of zero or less disables trimming altogether.
        if (m_reflesh_interval > 0.0f)
        {
            RefleshAll();
        }
    }

    protected virtual void OnDisable()
    {
        StopAllCoroutines();
    }

    protected virtual void RefleshAll()
    {
        for (int i = 0; i < m_pool_data.Length; i++)
        {
            var prepare_count = m_pool_data[i].prepare_count;

            StartCoroutine(Reflesh(i, prepare_count));
        }
    }

    protected virtual IEnumerator Reflesh(int index, int prepareCount)
    {
        while (true)
        {
            RemoveObject(index, prepareCount);
            // Each pool is trimmed once straight away, then once per interval, until the component
            // is disabled.
            yield return new WaitForSeconds(m_reflesh_interval);
        }
    }

    protected virtual void RemoveObject(int index, int threshold)
    {
        if (pool_obj.IsAny())
        {
            List<GameObject> target_pool_obj = pool_obj[index];
            if (target_pool_obj.IsAny())
            {
                if (target_pool_obj.Count > threshold)
                {
                    // With 8 objects and a threshold of 5, up to 3 inactive objects are destroyed;
                    // active ones are never removed, so fewer may go.
                    int remove_count = target_pool_obj.Count - threshold;
                    // Iterating over a copy lets the loop remove items from the list itself.
                    foreach (GameObject obj in target_pool_obj.ToArray())
                    {
                        if (remove_count == 0)
                        {
                            break;
                        }

                        if (!obj.activeSelf)
                        {
                            target_pool_obj.Remove(obj);
                            Destroy(obj);
                            --remove_count;
                        }
                    }
                }
            }
        }
    }

    public static int GetPoolIndex(int pl_idx, int ship_idx)
    {
        int index = 0;

        if (pl_idx > 0)
        {
            // Pools for the second player follow the first player's ships; with 3 ships for player
            // 0, pl_idx 1 and ship_idx 2 give index 5.
            index = BtlMain.GetBtlMain().m_player[pl_idx - 1].m_start_data.ship_data.Length + ship_idx;
        }
        else
        {
            index = ship_idx;
        }

        return index;
    }
}
