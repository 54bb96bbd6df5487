using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of objects made from one prefab under one parent, handed out in turn: when all are in
/// play the oldest is used again. A prefab without the component (missing art) gets it added,
/// with the parts that its fields name made on the object itself.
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
                foreach (System.Reflection.FieldInfo field in typeof(T).GetFields())
                {
                    if (field.FieldType == typeof(Transform))
                        field.SetValue(storageObject, go.transform);
                    else if (typeof(Component).IsAssignableFrom(field.FieldType) && field.GetValue(storageObject) == null)
                        field.SetValue(storageObject, go.AddComponent(field.FieldType));
                }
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
