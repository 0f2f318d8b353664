/*
 * Spins the image clockwise at 100 degrees per second while its alpha pulses between about 0.2 and
 * 1. Alpha starts at 0 and rises 0.015 per frame, so the first fade-in takes about 67 frames; it
 * then falls by 0.01 per frame. The steps are per frame, so the pulse speed follows the frame
 * rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateOuterring : MonoBehaviour {
    Vector3 forceRotate = new Vector3(0, 0, -100);
    Vector4 color = new Vector4(1, 1, 1, 0);
    Image img;
    bool colorDown;

	// Use this for initialization
	void Start () {
        img = GetComponent<Image>();
        img.color = color;
	}
	
	// Update is called once per frame
	void Update () {

        if (colorDown)
        {
            if (color.w > 0.2f)
            {
                color.w -= 0.01f;
                img.color = color;
            }
            else
                colorDown = false;
        }
        else
        {
            if (color.w < 1f)
            {
                color.w += 0.015f;
                img.color = color;
            }
            else
                colorDown = true;
        }
        transform.Rotate(forceRotate * Time.deltaTime);
	}
}
