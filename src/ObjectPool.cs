using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of one prefab, made inactive; a copy is free while it is inactive, and the pool grows
/// when every copy is in use. Callers activate the copies they take.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public GameObject pooledObject;
    public int pooledAmount = 10;

    List<GameObject> pooledObjects = new List<GameObject>();

    void Start()
    {
        while (pooledObjects.Count < pooledAmount)
            AddObject();
    }

    GameObject AddObject()
    {
        GameObject obj = Instantiate(pooledObject);
        obj.SetActive(false);
        pooledObjects.Add(obj);
        return obj;
    }

    public GameObject GetPooledObject()
    {
        foreach (GameObject obj in pooledObjects)
        {
            if (!obj.activeSelf)
                return obj;
        }
        return AddObject();
    }

    public GameObject GetPooledObjectAtPosition(Vector3 position, Quaternion rotation)
    {
        GameObject obj = GetPooledObject();
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        return obj;
    }

    public GameObject GetActivePooledObjectAtPosition(Vector3 position)
    {
        GameObject obj = GetPooledObject();
        obj.transform.position = position;
        obj.SetActive(true);
        return obj;
    }

    public void DisablePooledObjects()
    {
        foreach (GameObject obj in pooledObjects)
            obj.SetActive(false);
    }
}
