/*
 * Rating popup: each star button lights that many stars, shows the count and enables the rate
 * button. Ratings above 3 open the store page, while lower ones open an Android email chooser for
 * feedback, and both paths close the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class Rate : MonoBehaviour
{
    public Button RateBtn;
    public Text starTxt;
    /// <summary>
    /// Lit stars use white (Vector4.one converts to a white Color), and unlit ones use
    /// GameController.main.colors[5], so that array needs at least six entries.
    /// </summary>
    public Image star1, star2, star3, star4, star5;
    /// <summary>
    /// Stays 0 until a star button is pressed.
    /// </summary>
    byte star;
    string[] sentToEmail = new string[] { "feedback@mail.example" };

    

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Star1()
    {
        starTxt.text = "1 Star";
        star1.color = Vector4.one;
        star2.color = GameController.main.colors[5];
        star3.color = GameController.main.colors[5];
        star4.color = GameController.main.colors[5];
        star5.color = GameController.main.colors[5];
        star = 1;
        RateBtn.interactable = true;
    }

    public void Star2()
    {
        starTxt.text = "2 Star";
        star1.color = Vector4.one;
        star2.color = Vector4.one;
        star3.color = GameController.main.colors[5];
        star4.color = GameController.main.colors[5];
        star5.color = GameController.main.colors[5];
        star = 2;
        RateBtn.interactable = true;
    }
    public void Star3()
    {
        starTxt.text = "3 Star";
        star1.color = Vector4.one;
        star2.color = Vector4.one;
        star3.color = Vector4.one;
        star4.color = GameController.main.colors[5];
        star5.color = GameController.main.colors[5];
        star = 3;
        RateBtn.interactable = true;
    }
    public void Star4()
    {
        starTxt.text = "4 Star";
        star1.color = Vector4.one;
        star2.color = Vector4.one;
        star3.color = Vector4.one;
        star4.color = Vector4.one;
        star5.color = GameController.main.colors[5];
        star = 4;
        RateBtn.interactable = true;
    }
    public void Star5()
    {
        star1.color = Vector4.one;
        star2.color = Vector4.one;
        star3.color = Vector4.one;
        star4.color = Vector4.one;
        star5.color = Vector4.one;
        starTxt.text = "5 Star";
        star = 5;
        RateBtn.interactable = true;
    }

    public void RateButton()
    {
        // 4 or 5 stars go to the store page; 1 to 3, and also 0, lead to feedback.
        if (star > 3)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dalsavo.godline.onestroke");
            gameObject.SetActive(false);
        }
        else
            StartCoroutine(FeedBack());
    }
    /// <summary>
    /// Uses Android Java interop, so it works only in the Android player.
    /// </summary>
    IEnumerator FeedBack()
    {
        
        yield return new WaitForEndOfFrame();
        
        // Builds an ACTION_SEND intent of type message/rfc822 with a fixed subject, an empty body
        // and the recipient array, so the chooser offers email apps.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "message/rfc822");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Feedback to Godline");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_EMAIL"), sentToEmail);


        // The chooser is started from the current Unity activity, and the popup is hidden right
        // after without waiting for the user's choice.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Please give us feedback via Gmail to improve Godline. Thank you for your support!");
        currentActivity.Call("startActivity", jChooser);
        gameObject.SetActive(false);
    }
}
