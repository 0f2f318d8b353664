/*
 * Animates the scale of a UI image after the object is enabled, and in some modes also a fading
 * copy of it. The type field picks the animation, and process steps through its stages, advancing
 * at most one stage per frame. Type 0 pops the image from 1.5 up to 2, then spawns a copy that
 * stretches and fades while the original shrinks back to 1. Type 1 leaves the original at 1 and
 * only runs the fading copy, and type 2 grows the image from 0 to 1. Copies are clones of this
 * object with this component removed, so they never animate themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFinishControl : MonoBehaviour
{
    public byte type;
    /// <summary>
    /// The current clone; any previous clone is destroyed before a new one is made.
    /// </summary>
    GameObject other;
    Image otherRender;
    byte process;
    private Vector2 scale;
    private Vector2 otherScale;
    private Vector4 otherCorlor;

    private void OnEnable()
    {
        // Every enable starts from scale 0 at stage 0, so re-activating the object replays the
        // animation. Types 0 and 1 set their own start scale on the first frame.
        scale = Vector2.zero;
        transform.localScale = scale;
        process = 0;
    }

    private void Update()
    {
        switch (type)
        {
            case 0:
                {
                    switch (process)
                    {
                        case 0:
                            {
                                scale.x = scale.y = 1.5f;
                                transform.localScale = scale;
                                process++;
                            }
                            break;
                        case 1:
                            {
                                // Grows at 5 per second, so at 60 frames per second going from 1.5
                                // to 2 takes about 6 frames. The test reads the scale applied last
                                // frame, so it can end slightly above 2.
                                if (transform.localScale.x < 2f)
                                {
                                    scale.x += Time.deltaTime * 5;
                                    scale.y = scale.x;
                                }
                                else
                                {
                                    process++;
                                }
                                transform.localScale = scale;
                            }
                            break;
                        case 2:
                            {
                                Destroy(other);
                                // Instantiate copies the current scale and runs OnEnable on the
                                // clone's copy of this component, which zeroes the clone's scale,
                                // so the clone's scale is set again below. The copied component is
                                // removed at the end of the frame.
                                other = Instantiate(gameObject, transform.parent);
                                Destroy(other.GetComponent<TextFinishControl>());
                                otherRender = other.GetComponent<Image>();
                                otherCorlor = otherRender.color;
                                // The clone starts one frame's growth, at 4 per second, beyond the
                                // original's scale.
                                otherScale.x = otherScale.y = scale.x + Time.deltaTime * 4;
                                other.transform.localScale = otherScale;
                                process++;
                            }
                            break;
                        case 3:
                            {
                                // Repeats every frame. The original shrinks at 4 per second and
                                // snaps to exactly 1. The clone widens at 4 and heightens at 8 per
                                // second while its alpha drops by 4 per second, so from alpha 1
                                // the fade lasts about a quarter of a second.
                                if (transform.localScale.x > 1f)
                                {
                                    scale.x -= Time.deltaTime * 4;
                                    scale.y = scale.x;
                                }
                                else
                                {
                                    scale = Vector2.one;
                                }
                                if (otherCorlor.w > 0)
                                {
                                    otherScale.x += Time.deltaTime * 4;
                                    otherScale.y += Time.deltaTime * 8;
                                    otherCorlor.w -= Time.deltaTime * 4;
                                }
                                transform.localScale = scale;
                                other.transform.localScale = otherScale;
                                otherRender.color = otherCorlor;
                            }
                            break;
                    }
                }
                break;
            case 1:
                {
                    switch (process)
                    {
                        case 0:
                            {
                                // Type 1 keeps the original at 1 and clones it at scale 1 on the
                                // first frame.
                                Destroy(other);
                                scale = otherScale = Vector2.one;
                                transform.localScale = scale;
                                other = Instantiate(gameObject, transform.parent);
                                Destroy(other.GetComponent<TextFinishControl>());
                                otherRender = other.GetComponent<Image>();
                                otherCorlor = otherRender.color;
                                other.transform.localScale = otherScale;
                                process++;
                            }
                            break;
                        case 1:
                            {
                                // Half the speed of type 0: alpha 1 fades over about half a
                                // second, while the clone grows 2 per second in width and 4 in
                                // height.
                                if (otherCorlor.w > 0)
                                {
                                    otherScale.x += Time.deltaTime * 2;
                                    otherScale.y += Time.deltaTime * 4;
                                    otherCorlor.w -= Time.deltaTime * 2;
                                }
                                other.transform.localScale = otherScale;
                                otherRender.color = otherCorlor;
                            }
                            break;
                    }
                }
                break;
            case 2:
                {
                    switch (process)
                    {
                        case 0:
                            // Grows from the 0 set in OnEnable at 3 per second, taking about a
                            // third of a second, then snaps to 1. No case exists for stage 1, so
                            // it then stays still.
                            if (scale.x < 1)
                            {
                                scale.x += Time.deltaTime * 3;
                                scale.y = scale.x;
                            }
                            else
                            {
                                scale = Vector2.one;
                                process++;
                            }
                            transform.localScale = scale;
                            break;
                    }
                }
                break;
        }
    }
}
