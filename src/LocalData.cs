using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The shared part of every data table: LoadAll reads the rows of Resources/Data/[class name].json,
/// a JSON array whose elements are T.
/// </summary>
public class LocalData<T>
{
    protected List<T> vList = new List<T>();

    public void LoadAll()
    {
        TextAsset asset = Resources.Load<TextAsset>("Data/" + GetType().Name);
        vList = JsonMapper.ToObject<List<T>>(asset.text);
    }

    public T GetData(int index)
    {
        return vList[index];
    }

    public int GetCount()
    {
        return vList.Count;
    }
}
