/*
 * Fills a component's public u_ fields by reflection from its descendants. setFieldValue strips
 * the prefix, FindChild searches breadth-first for that name, and the field's type decides what is
 * stored. Screens call it from UI_Base.Init once their prefab copy exists.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Binds each public field u_X to the nearest (breadth-first) descendant named X: a GameObject field gets the object,
/// a component field its component, a List of GameObject its children in order.
/// </summary>
public class AutoLoadMonoBehaviour : MonoBehaviour
{
    public void setFieldValue()
    {
        // Public instance fields include those declared in base classes. A field whose node is not
        // found keeps its old value.
        foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (!field.Name.StartsWith("u_"))
            {
                continue;
            }
            Transform node = FindChild(field.Name.Substring(2));
            if (node == null)
            {
                continue;
            }
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(this, node.gameObject);
            }
            else if (field.FieldType == typeof(List<GameObject>))
            {
                List<GameObject> children = new List<GameObject>();
                for (int i = 0; i < node.childCount; i++)
                {
                    children.Add(node.GetChild(i).gameObject);
                }
                field.SetValue(this, children);
            }
            else
            {
                // Any other field type is read as a component of the node. Unity's GetComponent
                // gives null when the node lacks that component, and the null is written into the
                // field.
                field.SetValue(this, node.GetComponent(field.FieldType));
            }
        }
    }

    /// <summary>
    /// The root itself is never matched. The shallowest match wins, and among matches at the same
    /// depth the earlier sibling wins; for u_info, a child named info beats a grandchild with the
    /// same name.
    /// </summary>
    Transform FindChild(string childName)
    {
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(transform);
        while (queue.Count > 0)
        {
            Transform node = queue.Dequeue();
            for (int i = 0; i < node.childCount; i++)
            {
                Transform child = node.GetChild(i);
                if (child.name == childName)
                {
                    return child;
                }
                queue.Enqueue(child);
            }
        }
        return null;
    }
}
