/*
 * Places one stage button in a three-column grid and shows its lock or star state. Each instance
 * takes the next value of the static serial counter as its number; Stages resets that counter to 0
 * before creating the buttons. The button's state comes from one character of
 * GameController.main.starRateStage. A tap starts that stage unless the list is being dragged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage : MonoBehaviour
{
    public static int serial = 0;
    public int number = 0;
    public GameObject lockImg;
    public GameObject star;
    public Image star1;
    public Image star2;
    public Image star3;
    // Use this for initialization
    void Start ()
    {

      number =serial++;
        // Rows and columns are 200 units apart: number 7 gives row 7/3 = 2, so y is -400, and
        // column 7%3 = 1, which leaves x at 0.
        Vector2 offset = new Vector2(0, -200* (number/3));
        switch(number %3)
        {
            case 0:
                offset.x = -200;
                break;
            case 2:
                offset.x = 200;
                break;
        }
        transform.localPosition = offset;
        GetComponentInChildren<Text>().text = (number+1).ToString();
        // Each level owns a block of 50 characters, so level 1 stage 4 reads index 54; 'l'
        // disables the button and swaps the stars for the lock image.
        if(GameController.main.starRateStage[GameController.main.level * 50 + number]=='l')
        {
            GetComponent<Button>().interactable = false;
            lockImg.SetActive(true);
            star.SetActive(false);
        }
        else
        {
            // Digits '0' to '2' recolor the unearned stars with colors[5], from the third star
            // down; any other character leaves all three unchanged.
            switch (GameController.main.starRateStage[GameController.main.level * 50 + number])
            {
                case '0':
                    star3.color = star2.color = star1.color = GameController.main.colors[5];
                    break;
                case '1':
                    star3.color = star2.color = GameController.main.colors[5];
                    break;
                case '2':
                    star3.color = GameController.main.colors[5];
                    break;

            }
        }
        

    }
    public void OnButtonDown()
    {
        // Stages.onMove blocks the tap that ends a drag.
        if (!Stages.onMove)
        {
            GameController.main.StartStage(number);
            GameController.main.PlayButtonSound();
        }
    }
}
