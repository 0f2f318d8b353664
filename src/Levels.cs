/*
 * Builds the level-select list with one levelPrefab child per entry in GameController.main.Levels.
 * A label shows completed stages over total stages. Escape or the home button returns to the home
 * menu, and GotoShop opens the shop; both play the button sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Levels : MonoBehaviour 
{
    float speed;
    float minHeight ;
    float maxHeight ;
    float currentPointY;
    float force;
    float currentMouse;
    bool checkTouch=false;
    public static bool onMove;
    public Text txt;
   
    // Use this for initialization
    void Start ()
    {
        speed = Screen.height * 0.03f;
        // Level.serial is set to zero before the prefabs are created, each time this list starts.
        Level.serial = 0;
        for (int i = 0; i < GameController.main.Levels.Count;i++)
        {
            Instantiate(GameController.main.levelPrefab, transform);
        }
        if (GameController.main.Levels.Count* 150>1280)
        {
            maxHeight = GameController.main.Levels.Count * 150 - transform.localPosition.y - 910;
        }
        else
        {
            maxHeight = transform.localPosition.y;
        }
        minHeight = transform.localPosition.y;
        currentMouse = Input.mousePosition.y;

        // Sums the progress stored under keys LV1, LV2 and so on; GetInt gives 0 for levels never
        // played.
        int count = 0;
        for (int i = 0; i < GameController.main.Levels.Count;i++)
        {
            count +=PlayerPrefs.GetInt("LV" + (i+1).ToString());
        }
        txt.text = count.ToString() + "/";
        count = 0;
        // The total is the sum of all stage arrays, so three 50-stage levels with 5 stages done
        // read 5/150.
        foreach (GameObject[] os in GameController.main.Levels)
        {
            count += os.Length;
        }
        txt.text += count.ToString();
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(Input.GetKeyDown(KeyCode.Escape))
        {
            GotoHomeScene();
        }
    }
    public void GotoHomeScene()
    {
        GameController.main.GoToHomeMenu();
        GameController.main.PlayButtonSound();
    }
    public void GotoShop()
    {
        GameController.main.ShopButton();
        GameController.main.PlayButtonSound();
    }
}
