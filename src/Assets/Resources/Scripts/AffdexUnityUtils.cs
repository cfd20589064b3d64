/*
 * Reports whether the current runtime platform is supported. Callers such as ViewCam return early
 * when it is false.
 */
using UnityEngine;

namespace Affdex
{
    public static class AffdexUnityUtils
    {
        public static bool ValidPlatform()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXEditor
                || Application.platform == RuntimePlatform.OSXPlayer
                || Application.platform == RuntimePlatform.WindowsEditor
                || Application.platform == RuntimePlatform.WindowsPlayer
                || Application.platform == RuntimePlatform.Android)
            {
                return true;
            }
            else
            {
                // Any other platform ends up here, and the message is logged on every call.
                Debug.Log(Application.platform + " is not currently supported by Affectiva's Unity Asset!");
                return false;
            }
        }
    }
}
