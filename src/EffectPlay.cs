using UnityEngine;

/// <summary>
/// A pooled effect copy placed under a parent; it removes itself after its time when that is above 0.
/// </summary>
public class EffectPlay : MonoBehaviour
{
    public int renderQueue;//特效渲染层级，保证显示在界面之上

    public static EffectPlay PlayEffect(string name, float time, Transform parent, Vector3 pos, Vector3 scale = default(Vector3), int renderQueue = 3000)
    {
        GameObject obj = ResManager.Instance.GetObj(name, parent, parent.gameObject.layer);
        obj.transform.localPosition = pos;
        // A zero scale keeps the prefab's own scale.
        if (scale != Vector3.zero)
        {
            obj.transform.localScale = scale;
        }
        EffectPlay effect = obj.GetComponent<EffectPlay>();
        if (effect == null)
        {
            effect = obj.AddComponent<EffectPlay>();
        }
        effect.renderQueue = renderQueue;
        if (time > 0)
        {
            effect.Invoke("Destroy", time);
        }
        return effect;
    }

    public void Destroy()
    {
        ResManager.Instance.ReturnObj(gameObject.name, gameObject, false);
    }
}
