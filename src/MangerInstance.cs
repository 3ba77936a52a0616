using UnityEngine;

/// <summary>
/// Maps each ad event to a code: click 1, play 2, stop 3, load success 4, close 5, load failed 0.
/// </summary>
public class MangerInstance :MonoBehaviour
{
    public void onAdClick(string code)
    {
        SingletonClass<GAVidSDKManger>.Instance.OnCallBack("1");
    }
    public void onAdClose()
    {
        SingletonClass<GAVidSDKManger>.Instance.OnCallBack("5");
    }
    public void onAdLoadSuccess(string code)
    {
        SingletonClass<GAVidSDKManger>.Instance.OnCallBack("4");
    }

    public void onAdLoadFailed(string errstr)
    {
        SingletonClass<GAVidSDKManger>.Instance.OnCallBack("0");
    }

    public void onAdVideoPlay(string code)
    {
        SingletonClass<GAVidSDKManger>.Instance.OnCallBack("2");
    }

    public void onAdVideoStop(string code)
    {
        SingletonClass<GAVidSDKManger>.Instance.OnCallBack("3");
    }

}
