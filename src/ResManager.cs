using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of prefab copies by name. A prefab "X" is Resources/Prefab/X, and its copies keep the name X.
/// </summary>
public class ResManager : SingletonClass<ResManager>
{
    private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    //清空缓存池，新场景开始时调用
    public void Init()
    {
        pool = new Dictionary<string, List<GameObject>>();
    }

    /// <summary>
    /// Takes a pooled copy, or makes one, under parent, with the copy and its children on layer.
    /// </summary>
    public GameObject GetObj(string name, Transform parent, int layer)
    {
        GameObject obj = null;
        List<GameObject> list;
        if (pool.TryGetValue(name, out list))
        {
            // A copy destroyed with its parent compares equal to null and is skipped.
            while (obj == null && list.Count > 0)
            {
                obj = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
        }
        if (obj == null)
        {
            obj = Object.Instantiate(Resources.Load<GameObject>("Prefab/" + name), parent);
            obj.name = name;
        }
        else
        {
            obj.transform.parent = parent;
            obj.SetActive(true);
        }
        SetLayer(obj.transform, layer);
        return obj;
    }

    /// <summary>
    /// Puts a copy back in the pool, inactive under GameMain's objPool, or destroys it when isDestroy is true.
    /// </summary>
    public void ReturnObj(string name, GameObject obj, bool isDestroy)
    {
        if (isDestroy)
        {
            Object.Destroy(obj);
            return;
        }
        obj.SetActive(false);
        obj.transform.parent = GameManager.Instance.main.objPool;
        if (!pool.ContainsKey(name))
        {
            pool[name] = new List<GameObject>();
        }
        pool[name].Add(obj);
    }

    void SetLayer(Transform node, int layer)
    {
        node.gameObject.layer = layer;
        for (int i = 0; i < node.childCount; i++)
        {
            SetLayer(node.GetChild(i), layer);
        }
    }
}
