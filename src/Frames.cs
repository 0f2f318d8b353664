/*
 * Drives a vertically scrolling shop panel. Each frame it shows the shared static hintNumber in
 * the hint label and enables the free-hint button only while a reward video is ready. It also
 * moves the panel with the pointer, then springs it back into range or lets it coast after
 * release. The static onMove flag stops every button handler from acting on the tap that ends a
 * drag. Purchases go to the Purchaser on the same GameObject, which also rewrites hintNumber.
 */
using UnityEngine;
using UnityEngine.UI;
public class Frames : MonoBehaviour
{
    public Text  hintTxt;

	 float speed;
    float minHeight ;
    float maxHeight ;
    float currentPointY;
    float force;
    float currentMouse;
    /// <summary>
    /// True between touches; starting false makes the first idle frame run the release branch once,
    /// which clears onMove.
    /// </summary>
    bool checkTouch=false;
    public static bool onMove;
    public Button freeHint;
    Purchaser purchaser;
    /// <summary>
    /// Kept as a string for the label; Purchaser.ProcessPurchase overwrites it after a pack is
    /// bought, and Update shows the new value next frame.
    /// </summary>
    public static string hintNumber;
    // Use this for initialization
    void Start()
    {
        // Inertia scale grows with screen height: on a 1920-pixel screen speed is 115.2, so a
        // force of 10 moves about 1152 units per second.
        speed = Screen.height * 0.06f;
        purchaser = GetComponent<Purchaser>();
        // The first run seeds the key with three hints, so later reads and purchase top-ups start
        // from 3 rather than 0.
        if(PlayerPrefs.HasKey("Hint123123"))
        {
            hintNumber = PlayerPrefs.GetInt("Hint123123").ToString();
        }
        else
        {
            PlayerPrefs.SetInt("Hint123123", 3);
            hintNumber = "3";
        }
        // The starting height is the lowest allowed position, and the panel may scroll up to 600
        // units above it.
        minHeight = transform.localPosition.y;
        maxHeight = minHeight + 600f;
    }

    // Update is called once per frame
    void Update()
    {
        hintTxt.text = "Hint: " +hintNumber;
	
	
	        if (Ads.rewarvideoIsReady)
        {
            freeHint.interactable = true;
        }
        else
        {
            freeHint.interactable = false;
        }

		 if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
        if (Input.GetMouseButton(0))
        {
            // On the first frame of a press, store the gap between panel and pointer so the panel
            // keeps its offset instead of jumping. Force becomes zero here because both mouse
            // values are equal.
            if (checkTouch)
            {
                checkTouch = false;
                currentPointY = transform.localPosition.y - Input.mousePosition.y;
                currentMouse = Input.mousePosition.y;
                force = Input.mousePosition.y - currentMouse;
            }
            // Smoothing keeps half of this frame's movement plus half of the previous force, so
            // moves of 20 and then 20 give force 10 and then 15.
            force = (Input.mousePosition.y - currentMouse)*0.5f + force*0.5f;
            // More than five pixels of motion in one frame counts as a drag; smaller jitter leaves
            // taps valid.
            if (currentMouse > Input.mousePosition.y + 5 || currentMouse < Input.mousePosition.y - 5)
            {
                onMove = true;
            }
            currentMouse = Input.mousePosition.y;

            transform.localPosition = new Vector3(0,Input.mousePosition.y+ currentPointY, 0);
           
        }
        else
        {
            if (!checkTouch)
            {
                checkTouch = true;
                onMove = false;
                print(force);
            }
            // Below the lower bound, move back up at 1800 units per second, clamp exactly to
            // minHeight on overshoot, and drop any inertia.
            if (transform.localPosition.y < minHeight)
            {
                transform.Translate(0, Time.deltaTime * 1800, 0);
                if (transform.localPosition.y > minHeight)
                {
                    Vector3 t = transform.localPosition;
                    t.y = minHeight;
                    transform.localPosition = t;
                }
                force = 0;

            }
            else if (transform.localPosition.y > maxHeight)
            {
                transform.Translate(0, -Time.deltaTime * 1800, 0);
                if (transform.localPosition.y < maxHeight)
                {
                    Vector3 t = transform.localPosition;
                    t.y = maxHeight;
                    transform.localPosition = t;
                }
                force = 0;

            }
            else if (force > 0)
            {
                // Inside the bounds, coast and lose one unit of force per frame, clamped at zero
                // so it never flips sign; a force of 15 stops after 15 frames.
                transform.Translate(0, force * speed * Time.deltaTime, 0);
                force--;
                if (force < 0)
                {
                    force = 0;
                }
            }
            else if (force < 0)
            {
                transform.Translate(0, force * speed * Time.deltaTime, 0);
                force++;
                if (force > 0)
                {
                    force = 0;
                }
            }
        }

    
    }
    public void Back()
    {
        GameController.main.PlayButtonSound();
        // Any historyScene value not listed leaves the shop open, with only the sound played.
        switch (GameController.main.historyScene)
        {
            case "Home":
                GameController.main.GoToHomeMenu();
                break;
            case "GamePlay":
                GameController.main.StartStage(GameController.main.stage);
                break;
            case "ListStage":
                GameController.main.ShowListStage(GameController.main.level);
                break;
            case "ListLevel":
                GameController.main.Play();
                break;
        }


    }
    public void RemoveAds()
    {
        // Ignored while onMove is set, so releasing a drag over this button buys nothing; the hint
        // buttons below use the same guard.
        if(!onMove)
        {
            GameController.main.PlayButtonSound();
            purchaser.BuyRemoveAds();
        }
    }
    public void FreeHint()
    {
        if(!onMove)
        {
            GameController.main.PlayButtonSound();
            // This only starts the video; nothing here adds hints.
            Ads.main.PlayRewardVideo();
        }
    }
    public void Hint1()
    {
        if (!onMove)
        {
            GameController.main.PlayButtonSound();
            purchaser.Buy12Hint();
        }
    }
    public void Hint2()
    {
        if (!onMove)
        {
            GameController.main.PlayButtonSound();
            purchaser.Buy30Hint();
        }
    }
    public void Hint3()
    {
        if (!onMove)
        {
            GameController.main.PlayButtonSound();
            purchaser.Buy50Hint();
        }
    }
    public void Hint4()
    {
        if (!onMove)
        {
            GameController.main.PlayButtonSound();
            purchaser.Buy200Hint();
        }
    }
}
