using UnityEngine;

/// <summary>
/// A screen: Init binds its u_ fields, Close forgets it in UIManager and destroys its object.
/// </summary>
public class UI_Base : AutoLoadMonoBehaviour
{
    public virtual void Init()
    {
        setFieldValue();
    }

    public virtual void Close()
    {
        UIManager.RemoveUI(this);
        Destroy(gameObject);
    }
}
