// Stand-ins for the plug-ins and services the game calls and that are not rebuilt here: the camera
// blur (rendering only), the ad network (reports every rewarded video watched, shows nothing) and
// the Umeng analytics service (logs each event).
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : Behaviour { }
}

namespace AdNetwork
{
    public static class RewardedVideo
    {
        public static void Show(Action<bool> onFinished) {
            Debug.Log("ad: rewarded video watched");
            onFinished(true);
        }
    }
}

public class UmengManager
{
    static UmengManager instance;
    public static UmengManager Instance() {
        return instance ??= new UmengManager();
    }
    public void AddCheckenADEvent(int wave) { Debug.Log("umeng: AddCheckenAD, wave " + wave); }
    public void PassLevelNum(int mapType) { Debug.Log("umeng: PassLevel " + mapType); }
    public void FinishLevel(string level) { Debug.Log("umeng: FinishLevel " + level); }
}
