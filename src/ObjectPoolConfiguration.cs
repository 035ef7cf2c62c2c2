/*
 * At Awake, requests defaultSize instances of the prefab from ObjectPoolManager and then hands
 * every one back, keeping none. All requests finish before the first one is returned.
 */
using UnityEngine;
using System.Collections;

public class ObjectPoolConfiguration : MonoBehaviour
{
    public GameObject prefab;
    public int defaultSize;

    private ObjectPoolManager manager;
    private ArrayList objectList;

    private void Awake()
    {
        objectList = new ArrayList();

        // A zero or negative defaultSize makes no calls at all.
        for (int i = 0; i < defaultSize; i++)
        {
            GameObject newInstance = ObjectPoolManager.CreatePooled(prefab);
            objectList.Add(newInstance);
        }

        while (objectList.Count > 0)
        {
            ObjectPoolManager.DestroyPooled((GameObject)objectList[0]);
            objectList.RemoveAt(0);
        }
    }
}
