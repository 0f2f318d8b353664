/*
 * Opens the Android share sheet with a fixed subject and the store link as text. The click handler
 * starts a coroutine that waits for the end of the frame, builds an ACTION_SEND text/plain intent
 * and launches it through a "Share Via" chooser from the current Unity activity.
 */
using UnityEngine;
using System.Collections;

public class Share : MonoBehaviour {

    string subject = "GodLine";
    string body = "https://play.google.com/store/apps/details?id=com.dalsavo.godline.onestroke";

    // For sending text
    public void OnAndroidTextSharingClick()
    {
        StartCoroutine(ShareAndroidText());
    }
    IEnumerator ShareAndroidText()
    {
        yield return new WaitForEndOfFrame();

        // Android Java interop works only in the Android player.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);


        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");

        currentActivity.Call("startActivity", jChooser);

    }

    public void OniOSTextSharingClick()
    {
    }
}
