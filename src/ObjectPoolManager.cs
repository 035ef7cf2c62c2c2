/*
 * Static front end that routes object creation and destruction through ObjectPool components, one
 * per prefab. The singleton is found or created lazily and keeps two maps. The first maps each
 * prefab to its pool, built the first time that prefab is requested. The second maps each
 * handed-out instance to the pool that made it, so DestroyPooled can return the instance there.
 * Objects not found in the instance map are destroyed outright with a warning.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolManager : MonoBehaviour {
public bool debug;

private Dictionary<GameObject, ObjectPool> prefab2pool;
private Dictionary<GameObject, ObjectPool> instance2pool;
public Rect debugGuiRect = new Rect(5f, 200f, 160f, 400f);

	private static ObjectPoolManager instance = null;
	/// <summary>
	/// Looks for an existing manager in the scene first, then creates one on a new GameObject.
	/// AddComponent runs Awake right away, so both maps exist before InternalCreate uses them.
	/// </summary>
	public static ObjectPoolManager Instance
	{
		get {
			if (!instance) {
				instance = FindObjectOfType(typeof(ObjectPoolManager)) as ObjectPoolManager;
				if (!instance)
				{
	                GameObject obj = new GameObject("ObjectPoolManager");		
	                instance = obj.AddComponent<ObjectPoolManager>();			
				}
			}
			return instance; 
		}
	}
	
	void OnApplicationQuit()
	{
		instance = null;
	}

    public static GameObject CreatePooled( GameObject prefab, Vector3 position, Quaternion rotation )
    {
        return Instance.InternalCreate(prefab, position, rotation);
    }

    public static GameObject CreatePooled( GameObject prefab )
    {
        return Instance.InternalCreate(prefab, Vector3.zero, Quaternion.identity);
    }

    public static void DestroyPooled( GameObject obj )
    {
        Instance.InternalDestroy(obj);
    }

    public static void DestroyPooled( GameObject obj, float delay )
    {
        // The delay runs as a coroutine on the manager, so it stops if the manager's object is
        // destroyed or deactivated before the wait ends.
        Instance.StartCoroutine(Instance.InternalDestroy(obj, delay));
    }

	// Use this for initialization
	void Awake () {
        prefab2pool = new Dictionary<GameObject, ObjectPool>();
        instance2pool = new Dictionary<GameObject, ObjectPool>();
	}

    private ObjectPool CreatePool( GameObject prefab )
    {
        GameObject obj = new GameObject(prefab.name + " Pool");
        ObjectPool pool = obj.AddComponent<ObjectPool>();
        pool.Prefab = prefab;
        return pool;
    }

    private GameObject InternalCreate( GameObject prefab, Vector3 position, Quaternion rotation )
    {
        ObjectPool pool;
        if ( !prefab2pool.ContainsKey(prefab) )
        {
            pool = CreatePool(prefab);
            // Pool objects are parented under the manager's object.
            pool.gameObject.transform.parent = gameObject.transform;
            prefab2pool[prefab] = pool;
        }
        else
            pool = prefab2pool[prefab];
        
        GameObject obj = pool.Instanciate(position, rotation);
        // The entry is overwritten rather than added, so an instance that is recycled and handed
        // out again keeps a single mapping.
        instance2pool[obj] = pool;
        return obj;
    }

    private void InternalDestroy( GameObject obj )
    {
        if ( instance2pool.ContainsKey(obj) )
        {
            ObjectPool pool = instance2pool[obj];
            pool.Recycle(obj);
        }
        else
        {
            Debug.LogWarning("Destroying non-pooled object " + obj.name);
            Destroy(obj);
        }
    }

    /// <summary>
    /// Waits the given number of seconds and then calls the immediate overload, which pools or
    /// destroys the object at that moment.
    /// </summary>
    private System.Collections.IEnumerator InternalDestroy( GameObject obj, float delay )
    {
        yield return new WaitForSeconds(delay);
        InternalDestroy(obj);
    }
}
