using System;
using UnityEngine;

/// <summary>
/// Device services of the app: push notification registration and the photo picker.
/// No push service and no photo picker are available on this device: no push token ever arrives
/// (so the Enable/Disable callbacks are not called) and every photo pick is cancelled.
/// </summary>
public class EtceteraContainer : MonoBehaviour
{
    // PlayerPrefs key of the push token the device registered
    public const string PUSH_TOKEN = "PushToken";

    private static EtceteraContainer instance = null;

    public static EtceteraContainer Instance
    {
        get { return instance; }
    }

    // called with the device token once push notifications are registered
    public Action<string> EnablePushNotificationSuccess;
    // called when push notifications are unregistered
    public Action<string> DisablePushNotificationSuccess;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    // Lets the user pick a photo (scaled to width x height, saved as fileName); onPicked gets the file path and the texture
    public void GetPhotoFromDevice(int width, int height, float quality, string fileName, Action<string, Texture2D> onPicked, Action onCancelled)
    {
        Debug.Log("Photo picker: no photo library on this device, cancelled.");
        if (onCancelled != null)
        {
            onCancelled();
        }
    }
}
