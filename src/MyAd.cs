/*
 * Shows one cross-promotion image each time the object is enabled, cycling through
 * GameController.main.spriteAds with the index kept in the PlayerPrefs key CurrentApp. A click
 * opens the store link matched to the shown sprite's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MyAd : MonoBehaviour
{
    string link;
    private Image img;
    void OnEnable()
    {
        // With no key, sprite 0 shows and 0 is stored, so the next enable shows sprite 0 again
        // before the index advances. With a stored 2 and five sprites, sprite 2 shows and 3 is
        // stored; a stored 5 wraps to sprite 0 and stores 1.
        int num = 0;
        img = GetComponent<Image>();
        if (PlayerPrefs.HasKey("CurrentApp"))
        {
            num = PlayerPrefs.GetInt("CurrentApp");
            if (num < GameController.main.spriteAds.Length)
            {
                PlayerPrefs.SetInt("CurrentApp", num + 1);
            }
            else
            {
                num = 0;
                PlayerPrefs.SetInt("CurrentApp", 1);
            }
        }
        else
        {
            PlayerPrefs.SetInt("CurrentApp", num);
        }
        img.sprite = GameController.main.spriteAds[num];
        // A sprite name with no matching case leaves link as an earlier enable set it, or null on
        // the first enable.
        switch (GameController.main.spriteAds[num].name)
        {
            case "block-classic":
                link = "https://play.google.com/store/apps/details?id=com.example.blockclassic";
                break;
            case "block-jewel":
                link = "https://play.google.com/store/apps/details?id=com.example.blockjewel";
                break;
            case "brick-breaker":
                link = "https://play.google.com/store/apps/details?id=com.example.brickbreaker";
                break;
            case "cuphead":
                link = "https://play.google.com/store/apps/details?id=com.example.cuprun";
                break;
            case "dragonball":
                link = "https://play.google.com/store/apps/details?id=com.example.dragonfighter";
                break;
            case "egg-shooting":
                link = "https://play.google.com/store/apps/details?id=com.example.eggshoot";
                break;
            case "fruit-mania":
                link = "https://play.google.com/store/apps/details?id=com.example.fruitmania";
                break;
        }

    }
    /// <summary>
    /// Opens whichever link the most recent OnEnable chose.
    /// </summary>
    public void OnClickAds()
    {
        Application.OpenURL(link);
    }
}
