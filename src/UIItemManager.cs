/*
 * Gives access by string name to NGUI PropertyReference bindings listed in the inspector, singly
 * in onSceneItems or as arrays in onSceneItemsArray. Reads return the referenced member's value;
 * writes set it, except EventDelegate values, which are appended to the list the member holds.
 * Lookups scan the lists linearly, take the first matching key and throw if none matches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIItemManager : MonoBehaviour
{
    [System.Serializable]
    public class MyDictionay
    {
        public string Key;
        public PropertyReference Value;

        public MyDictionay(string k, PropertyReference v)
        {
            Key = k;
            Value = v;
        }
    }

    [System.Serializable]
    public class MyDictionayArray
    {
        public string Key;
        public PropertyReference[] Value;

        public MyDictionayArray(string k, PropertyReference[] v)
        {
            Key = k;
            Value = v;
        }
    }

    public List<MyDictionay> onSceneItems = new List<MyDictionay>();
    public List<MyDictionayArray> onSceneItemsArray = new List<MyDictionayArray>();

    public  UIItemManager instance
    {
        get
        {
            return this;
        }
    }

    /// <summary>
    /// 重构 key index
    /// </summary>
    public object this[string _Key]
    {
        get
        {
            return GetPropertyFromList(_Key).Get();
        }
        set
        {
            // An EventDelegate is added to the IList the property holds, so existing handlers
            // stay; any other value replaces the member's value.
            if (value is EventDelegate)
            {
                ((IList)GetPropertyFromList(_Key).Get()).Add(value);
            }
            else
                GetPropertyFromList(_Key).Set(value);
        }
    }

    public object[] GetObjects(string Key)
    {
        // Each element triggers a fresh key lookup; the result has one entry per stored reference.
        var rtnObjs = new object[GetPropertyArrayFromList(Key).Length];
        for (int i = 0; i < rtnObjs.Length; i++)
        {
            rtnObjs[i] = GetPropertyArrayFromList(Key)[i].Get();
        }
        return rtnObjs;
    }

    public void SetObjects(string Key, object[] objs)
    {
        // objs is matched to the stored array by position, so it must not be longer than that
        // array; EventDelegate entries are appended as in the indexer.
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] is EventDelegate)
                ((IList)GetPropertyArrayFromList(Key)[i].Get()).Add(objs[i]);
            else
                GetPropertyArrayFromList(Key)[i].Set(objs[i]);
        }
    }
   
    public PropertyReference GetPropertyFromList(string key)
    {
        for (int i = 0; i < onSceneItems.Count; i++)
        {
            if (onSceneItems[i].Key == key)
                return onSceneItems[i].Value;
        }
        throw new System.Exception("Dont contain this key : " + key);
    }

    private PropertyReference[] GetPropertyArrayFromList(string key)
    {
        for (int i = 0; i < onSceneItemsArray.Count; i++)
        {
            if (onSceneItemsArray[i].Key == key)
                return onSceneItemsArray[i].Value;
        }
        throw new System.Exception("Dont contain this key : " + key);
    }
}
