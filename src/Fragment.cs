using UnityEngine;
using UnityEngine.UI;
public class Fragment : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	// Update is called once per frame
	void Update ()
	{
        // Turns by -0.05 degrees about z each frame, so speed follows frame rate.
        transform.Rotate(0, 0, -0.05f);
	}
}
