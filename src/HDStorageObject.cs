using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of objects made from one prefab under one parent, handed out in turn: when all are in
/// play the oldest is used again. A prefab without the component gets it added.
/// </summary>
public class HDStorageObject<T> where T : Component
{
    List<T> vObjectList = new List<T>();
    int mOrder;

    public void Initialize(string prefabPath, Transform parent, int count)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabPath);

        for (int i = 0; i < count; i++)
        {
            GameObject go = Object.Instantiate(prefab, parent);
            T storageObject = go.GetComponent<T>();
            if (storageObject == null)
            {
                storageObject = (T)go.AddComponent(typeof(T));
            }
            go.SetActive(false);
            vObjectList.Add(storageObject);
        }
    }

    public T GetStorageObject()
    {
        T storageObject = vObjectList[mOrder];
        mOrder = (mOrder + 1) % vObjectList.Count;
        return storageObject;
    }
}
