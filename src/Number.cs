/*
 * Shows a count between two nodes: the byte picks the sprite from GameController.main.number, and
 * multiLineSank is shown only for counts above zero.
 */
using UnityEngine;

public class Number : MonoBehaviour
{

    public byte number;
    public Node node1, node2;
    public GameObject multiLineSank; 

    public void ChangeNumber(byte number)
    {
        this.number = number;
        // For example, ChangeNumber(0) hides multiLineSank and shows sprite number[0].
        if (number > 0)
        {
            multiLineSank.SetActive(true);
        }
        else
        {
            multiLineSank.SetActive(false);
        }
        GetComponent<SpriteRenderer>().sprite = GameController.main.number [number];

    }
}
