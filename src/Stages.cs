/*
 * Builds the stage-select list for GameController.main.level, one stagePrefab per stage. It
 * scrolls with the same drag, spring-back and inertia logic as the shop panel. Stage.OnButtonDown
 * checks the static onMove flag set here before starting a stage. Escape or the back button
 * returns to the level list through GameController.main.Play.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stages : MonoBehaviour
{
    float speed;
    float minHeight ;
    float maxHeight ;
    float currentPointY;
    float force;
    float currentMouse;
    bool checkTouch=false;
    public static bool onMove;
    public Text txtLV;
    public Text txtInforStar;

    // Use this for initialization
    void Start ()
    {
        speed = Screen.height * 0.06f;
        // Reset before creating the buttons so the new Stage instances number themselves from 0
        // and fill the grid from the first cell.
        Stage.serial = 0;
        for (int i = 0; i < GameController.main.Levels[GameController.main.level].Length; i++)
        {
            Instantiate(GameController.main.stagePrefab, transform);
        }
        // Rows are counted with integer division. For 50 stages that is 16 rows, and 3200 > 1280,
        // so maxHeight is 200*(16+3) - 910 = 2890. With 18 stages the test gives 1200, and the
        // list cannot scroll up.
        if (200*(GameController.main.Levels[GameController.main.level].Length/3) > 1280)
        {
            maxHeight = 200 * (GameController.main.Levels[GameController.main.level].Length / 3+3) - 910;
        }
        else
        {
            maxHeight = transform.localPosition.y;
        }
        minHeight = transform.localPosition.y;
        currentMouse = Input.mousePosition.y;
        txtLV.text = "LEVEL " + (GameController.main.level + 1).ToString();
        // Shows the stored LV value for this 1-based level, or 0 when the level has no saved
        // progress.
        txtInforStar.text = "Stage "+ PlayerPrefs.GetInt("LV" + (GameController.main.level + 1).ToString());

    }
	
	// Update is called once per frame
	void Update ()
    {
         if (Input.GetMouseButton(0))
        {
            // On press start, keep the gap between panel and pointer so the panel does not jump,
            // and zero the force.
            if (checkTouch)
            {
                checkTouch = false;
                currentPointY = transform.localPosition.y - Input.mousePosition.y;
                currentMouse = Input.mousePosition.y;
                force = Input.mousePosition.y - currentMouse;
            }
            // Force is half of this frame's movement plus half of the previous force.
            force = (Input.mousePosition.y - currentMouse)*0.5f + force*0.5f;
            // More than five pixels of motion in one frame marks a drag and blocks stage taps.
            if (currentMouse > Input.mousePosition.y + 5 || currentMouse < Input.mousePosition.y - 5)
            {
                onMove = true;
            }
            currentMouse = Input.mousePosition.y;

                transform.localPosition = new Vector3(0,Input.mousePosition.y+ currentPointY, 0);
           
        }
        else
        {
            // On the first frame after release, re-arm the press capture and clear onMove.
            if (!checkTouch)
            {
                checkTouch = true;
                onMove = false;
                print(force);
            }
            // Outside the range, slide back at 1800 units per second, clamp exactly on the bound,
            // and cancel inertia.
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
                // Coast, losing one unit of force per frame until it reaches zero without changing
                // sign.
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

        // On Android the back key arrives as Escape, so it also returns to the level list.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackToListLevel();
        }
    }
    public void BackToListLevel()
    {
        GameController.main.PlayButtonSound();
        GameController.main.Play();
    }
    public void GotoShop()
    {
        GameController.main.PlayButtonSound();
        GameController.main.ShopButton();
    }
}
