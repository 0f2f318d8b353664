/*
 * Draws a pulsing ring in the node's colour: while running, the scale grows by 1.6 per second and
 * the alpha drops by 1 per second. When the alpha reaches zero it returns to scale 1 and alpha 1,
 * so a 0.5 second step gives scale 1.8 and alpha 0.5.
 */
using UnityEngine;

public class Pick : MonoBehaviour {

	Vector2 scale;
	public Vector4 color;
	public SpriteRenderer render;
	public bool isOn;
	bool run;

	void Start () {
		render = GetComponent<SpriteRenderer> ();
		color=GetComponentInParent<Node> ().owner.colorNode;
		// Alpha starts at zero, so the first Update resets it to 1 without drawing.
		color.w = 0;
		scale=new Vector2(1,1);
		render.color=color;
	}

	void Update () {
		if (color.w > 0) {
			if (run) {				
				scale.x+=Time.deltaTime*1.6f;
				scale.y=scale.x;
				color.w-=Time.deltaTime;
				render.color=color;
				transform.localScale=scale;
				// A fade in progress is finished even after isOn clears.
				if(!isOn&&color.w<=0){
					run=false;
				}
			}
		} else {
			scale.x=scale.y=1;
			color.w=1;
		}
		if (isOn) run = true;
	}

	/// <summary>
	/// Stops the pulse, hides the ring and returns the scale to 1.
	/// </summary>
	public void reset(){
		isOn=false;
		run=false;
		scale.x=scale.y=1;
		color.w=1;
		// Hides the ring while keeping color.w at 1, so the next pulse starts at full alpha.
		render.color=new Color(color.x,color.y,color.z,0);
		transform.localScale=scale;
	}
}
