/*
 * Handles the home screen's Escape key, quit popup and store link. Escape hides both the quit
 * popup and GameController's current popup when either one is visible, and otherwise opens the
 * quit popup.
 */
using UnityEngine;

public class HomeControl : MonoBehaviour
{
    public GameObject popupQuitGame;
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(popupQuitGame.activeInHierarchy|| (GameController.main.popup && GameController.main.popup.activeInHierarchy))
            {
                popupQuitGame.SetActive(false);
                // popup stays null until a popup has been created and stored there.
                if (GameController.main.popup)
                    GameController.main.popup.SetActive(false);

            }
            else
                popupQuitGame.SetActive(true);
        }
	}

    public void Quit()
    {
        Application.Quit();
    }

    public void Cancel ()
    {
        popupQuitGame.SetActive(false);
    }

    public void MoreGame ()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
    }
}
