using UnityEngine;

/// <summary>
/// Loader component: starts a load and removes itself once its callback has run.
/// </summary>
public class ResLoad : MonoBehaviour
{
    public void Load(string url, ResourcesLoadManager.LoadComplete callBack)
    {
        ResourcesLoadManager.Load(url, (value) =>
        {
            callBack(value);
            Destroy(this);
        });
    }
}
