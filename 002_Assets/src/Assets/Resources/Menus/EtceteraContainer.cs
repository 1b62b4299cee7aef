using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Device services of the app: push notification registration and the photo picker.
/// Handed on to the device (the Platform.Push and Platform.Photos stand-ins): registering for push makes a device token,
/// which goes to EnablePushNotificationSuccess; the photo picker gives the photo the device's user picks, or is cancelled.
/// </summary>
public class EtceteraContainer : MonoBehaviour
{
    // PlayerPrefs key of the push token the device registered
    public const string PUSH_TOKEN = "PushToken";

    /// <summary>
    /// Only the first container to wake becomes the instance; a later copy destroys its own
    /// GameObject in Awake.
    /// </summary>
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
            // Return right after destroying the duplicate so it never overwrites instance or
            // survives scene loads.
            Destroy(this.gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    // Registers the device for push notifications; its token is kept in PlayerPrefs and handed to EnablePushNotificationSuccess
    public void RegisterForPushNotifications()
    {
        string token = Platform.Push.Register();
        // The token is stored before the callback runs, so a handler can already read it back
        // through PUSH_TOKEN.
        PlayerPrefs.SetString(PUSH_TOKEN, token);
        if (EnablePushNotificationSuccess != null)
        {
            EnablePushNotificationSuccess(token);
        }
    }

    // Unregisters the device from push notifications; DisablePushNotificationSuccess gets the token it had
    public void UnregisterForPushNotifications()
    {
        // A null from Unregister becomes an empty string, so DisablePushNotificationSuccess never
        // gets null.
        string token = Platform.Push.Unregister() ?? string.Empty;
        if (DisablePushNotificationSuccess != null)
        {
            DisablePushNotificationSuccess(token);
        }
    }

    // Lets the user pick a photo (scaled to width x height, saved as fileName); onPicked gets the file path and the texture
    public void GetPhotoFromDevice(int width, int height, float quality, string fileName, Action<string, Texture2D> onPicked, Action onCancelled)
    {
        string path = Platform.Photos.Pick(Application.persistentDataPath, fileName);
        // A null path means the user cancelled; onPicked is then never called.
        if (path == null)
        {
            Debug.Log("Photo picker: cancelled.");
            if (onCancelled != null)
            {
                onCancelled();
            }
            return;
        }

        // LoadImage resizes the texture to the picked file's image, so width and height only set
        // its starting size.
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        texture.LoadImage(File.ReadAllBytes(path));
        texture.name = fileName;
        if (onPicked != null)
        {
            onPicked(path, texture);
        }
    }
}
