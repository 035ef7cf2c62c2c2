/*
 * Reuses deactivated copies of a prefab. Instanciate hands back the oldest recycled object, or
 * clones the prefab when none is waiting, and Recycle deactivates an object and queues it for
 * reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
    private GameObject prefab;
    private Queue<GameObject> pool;
    public GameObject Prefab
    {
        get
        {
            return prefab;
        }
        set
        {
            prefab = value;
        }
    }
    public int Count
    {
        get
        {
            // Counts only idle objects waiting in the queue, not those handed out.
            return pool.Count;
        }
    }

    public void Awake()
    {
        // The queue exists only after Awake, so Count, Instanciate and Recycle need Awake to have
        // run first.
        pool = new Queue<GameObject>();
    }

    public GameObject Instanciate(Vector3 position, Quaternion rotation)
    {
        GameObject o;
        if (pool.Count < 1)
        {
            o = Instantiate(prefab, position, rotation) as GameObject;
        }
        else
        {
            o = pool.Dequeue();
            o.transform.position = position;
            o.transform.rotation = rotation;            
            o.SetActive(true);
        }
        return o;
    }

    public void Recycle(GameObject obj)
    {
        obj.SetActive(false);
        pool.Enqueue(obj);
    }
}
