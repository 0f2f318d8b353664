/*
 * Builds one button of the level-select grid when it starts. It takes the next value of a shared
 * counter as its index, places itself in a two-column layout, colours and labels itself, and shows
 * either a lock or the number of stages cleared. A click opens that level's stage list unless
 * Levels.onMove is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    public static int serial;
    private int number;
    public GameObject locker;
    public GameObject infoStage;
    public Text txtInforStage;

    //// Use this for initialization
    void Start()
    {
        number = serial++;
        // Two columns 320 apart, and integer division pairs the rows: index 2 gives (-160,
        // (-2/2)*320 = -320) and index 3 gives (160, -320).
        transform.localPosition = new Vector2(-160 + (number % 2 * 320), -number / 2 * 320);

        GetComponent<Image>().color = GameController.main.colors[number % 4];
        GetComponentInChildren<Text>().text = "LEVEL " + (number + 1).ToString();
        if (PlayerPrefs.HasKey("LV1"))
        {
            txtInforStage.text = PlayerPrefs.GetInt("LV1").ToString() + "/" + GameController.main.Levels[0].Length.ToString();
        }
        else
        {
            txtInforStage.text = "0/" + GameController.main.Levels[0].Length.ToString();
        }
        if (number > 0)
        {
            // Each level owns 50 characters of starRateStage, so number*50 is the first stage of
            // this level, and an 'l' there keeps the whole level locked.
            if (!GameController.main.starRateStage[number * 50].Equals('l'))
            {
                locker.SetActive(false);
                infoStage.SetActive(true);
                GetComponent<Button>().interactable = true;
                if (PlayerPrefs.HasKey("LV" + (number + 1).ToString()))
                {
                    txtInforStage.text = PlayerPrefs.GetInt("LV" + (number + 1).ToString()) + "/" + GameController.main.Levels[number].Length.ToString();
                }
                else
                {
                    txtInforStage.text = "0/" + GameController.main.Levels[number].Length.ToString();
                }
            }
            else
            {
                locker.SetActive(true);
                infoStage.SetActive(false);
                GetComponent<Button>().interactable = false;
            }
        }
    }

    public void OnButtonDown()
    {
        if (!Levels.onMove)
        {
            GameController.main.ShowListStage(number);
            GameController.main.PlayButtonSound();
        }
    }
}
