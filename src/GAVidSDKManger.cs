/*
 * Starts a video ad through the Android SDK and keeps one pending callback, which receives a
 * result code when MangerInstance reports one.
 */
using UnityEngine;

public class GAVidSDKManger : SingletonClass<GAVidSDKManger>
{
    public delegate void CallBack(string value);

    public CallBack callBack;

    public void PlayMV(CallBack value)
    {
        // With video ads turned off in main, the caller gets "5" at once and no ad is requested.
        if (!GameManager.Instance.main.isPlayMV)
        {
            if (value != null)
                value("5");

            return;
        }

        AndroidSDKHelper.FuncCall("showVideoAd", new object[] { string.Empty });
        callBack = value;
    }

    public void OnCallBack(string type)
    {
        if(callBack != null)
        {
            // Only close ("5") and load failure ("0") finish the request; the callback is then
            // cleared so it runs once.
            if(type =="5" || type == "0")
            {
                callBack(type);
                callBack = null;
            }
        }
    }
}
