/*
 * Drag line that follows the pointer from its root node. When Connect succeeds, it is replaced by
 * a fixed line to trackPoint, and that line is recorded in the owner's history. The class also
 * provides static helpers for rotation angles and for TotalLine.
 */
using UnityEngine;

public class Line : MonoBehaviour
{

    Vector3 endPoint;
    public Node trackPoint, root;

    // Use this for initialization
    void Start()
    {
        GetComponent<SpriteRenderer>().color = root.owner.colorLine;
    }

    // Update is called once per frame
    void Update()
    {
        // Outside the band between 25% and 80% of screen height the drag line is destroyed.
        // Conversion example: with height 1920, orthographic size 5 and pointer y 1440, the result
        // is (1440 − 960) × 10 / 1920 = 2.5 units.
        if (Input.mousePosition.y > (Screen.height * 0.25f) && Input.mousePosition.y < (Screen.height * 0.8f))
        {
            endPoint = (Input.mousePosition - new Vector3(
          Screen.width / 2, Screen.height / 2, 0)) * Camera.main.orthographicSize * 2 / Screen.height;

            // The sprite is stretched along local y to the pointer distance, and ConvertToAngle
            // then turns that axis toward the pointer.
            transform.localScale = new Vector2(0.2f, Vector2.Distance(transform.localPosition, endPoint));
            transform.localRotation = Quaternion.Euler(0, 0, ConvertToAngle(endPoint - transform.localPosition));
        }
        else
            Destroy(gameObject);
    }

    public void Connect()
    {
        // Connects only when NumberConnect reports more than zero and UnLock allows it; otherwise
        // the drag line stays.
        if (root.owner.NumberConnect(root, trackPoint) > 0 && root.owner.UnLock(root, trackPoint))
        {
            GameController.main.audios[1].Play();

            root.owner.NumberConnect(root, trackPoint, true);
            root.owner.ShowNumberLine(root, trackPoint);

            GameObject obj = Instantiate(GameController.main.lineEndedPrefab, transform.localPosition,
                transform.localRotation, root.owner.parent.transform);

            obj.transform.localScale = new Vector2(0.2f, Vector2.Distance(transform.localPosition, trackPoint.transform.localPosition));
            obj.transform.localRotation = Quaternion.Euler(0, 0,
              ConvertToAngle(trackPoint.transform.localPosition - transform.localPosition));

            obj.GetComponent<SpriteRenderer>().color = root.owner.colorLineEnded;
            // Both histories use the same slot, because process is incremented only after the
            // second write.
            root.owner.historyLine[root.owner.process] = obj;
            root.owner.history[root.owner.process++] = root;
            root.owner.currentNode = trackPoint;

            if (root.owner.ableUseHint)
            {
                root.owner.hintBtn.interactable = false;
                root.owner.ableUseHint = false;
            }
            Destroy(gameObject);
        }
    }



    /// <summary>
    /// Returns the z rotation in degrees that turns local up toward vector: (0, 1) gives 0, (1, 0)
    /// gives 270, (−1, 0) and the zero vector give 90, and (1, 1) gives 360 − 45 = 315.
    /// </summary>
    public static float ConvertToAngle(Vector2 vector)
    {
        if (vector.y == 0)
        {
            if (vector.x > 0)
                return 270;
            else
                return 90;
        }

        float angle = Mathf.Atan(vector.x / vector.y);

        if (vector.x > 0)
        {
            if (vector.y > 0)
                return 360 - (angle / Mathf.PI) * 180;
            else
                return 180 - (angle / Mathf.PI) * 180;
        }
        else
        {
            if (vector.y > 0)
                return 0 - (angle / Mathf.PI) * 180;
            else
                return 180 - (angle / Mathf.PI) * 180;
        }
    }

    static int number;

    /// <summary>
    /// Orders the pair so that number1 ≤ number2, then returns number2(number2 − 1)/2 − number2 +
    /// number1 + 1; for (4, 2) that is 6 − 4 + 2 + 1 = 5.
    /// </summary>
    public static int TotalLine(int number1, int number2)
    {
        if (number1 > number2)
        {
            int a = number1;
            number1 = number2;
            number2 = a;
        }


        int tt=0;
        for (int t = number2 - 1; t > 0; t--)
            tt+=t;

        return tt - number2 + number1 + 1;
    }
}
