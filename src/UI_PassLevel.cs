/*
 * Shows which level was passed, and on OnClickNextLevel asks GameManager to start the next one.
 */
using UnityEngine;

public class UI_PassLevel : UI_Base
{
    public UILabel u_infolabel;
    // Use this for initialization
    public override void Init()
    {
        base.Init();
        u_infolabel.text = "通过第"+GameManager.Instance.curLevel +"关";
    }

    public void OnClickNextLevel()
    {
        GameManager.Instance.StartNextLevel();
    }
}
