/*
 * Receives ad SDK events on a Unity object and turns each one into a fixed code for
 * GAVidSDKManger.OnCallBack: click 1, play 2, stop 3, load success 4, close 5, load failure 0. The
 * string arguments are never passed on.
 */
using UnityEngine;

public class MangerInstance :MonoBehaviour
{
    public void onAdClick(string code)
    {
        GAVidSDKManger.Instance.OnCallBack("1");
    }
    public void onAdClose()
    {
        GAVidSDKManger.Instance.OnCallBack("5");
    }
    public void onAdLoadSuccess(string code)
    {
        GAVidSDKManger.Instance.OnCallBack("4");
    }

    public void onAdLoadFailed(string errstr)
    {
        GAVidSDKManger.Instance.OnCallBack("0");
    }

    public void onAdVideoPlay(string code)
    {
        GAVidSDKManger.Instance.OnCallBack("2");
    }

    public void onAdVideoStop(string code)
    {
        GAVidSDKManger.Instance.OnCallBack("3");
    }

}
