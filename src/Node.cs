/*
 * Lets the player start a drag line from a node and connect it to another node, gated by how many
 * lines the owning Points still allows. OnMouseOver sets onMouseOver and Update clears it at the
 * end of every frame, so the flag reflects only the current frame's hover. Update lights the child
 * Pick ring on the current node, or on a hovered node when none is current. It creates the drag
 * line while the left button is held and destroys it when the button is released. When another
 * node's line enters this node's trigger, the line is pointed at this node and Connect is called.
 */
using UnityEngine;

public class Node : MonoBehaviour
{

    /// <summary>
    /// Being static, this is shared by every Node, so while any node holds a line no other node
    /// creates a second one.
    /// </summary>
    static GameObject line; //temporary line before mouse up, or temporary line that has not already touched other/same node
    public bool onMouseOver;
    public Points owner;
    public int[] points;
    public bool[] conected;
    public Pick pick;

    void Start()
    {
        pick = GetComponentInChildren<Pick>();
        GetComponent<SpriteRenderer>().color = owner.colorNode;
    }

    void Update()
    {
        // When the owner has no lines left, no ring or line is handled, but onMouseOver is still
        // cleared below.
        if (owner.totalLine > 0)
        {
            if (owner.currentNode)
            {
                // Only the current node shows its ring and can spawn a line; every other node of
                // the owner turns its ring off.
                if (owner.currentNode == this)
                {
                    pick.isOn = true;
                    if (Input.GetMouseButton(0))
                    {
                        // Without this guard, holding the button would spawn a new line every
                        // frame.
                        if (!line)
                        {
                            // Parented to the owner's parent, unlike the line made when no node is
                            // current, which has no parent.
                            line = Instantiate(GameController.main.linePrefab, transform.localPosition, Quaternion.Euler(Vector3.zero), owner.parent.transform);
                            line.GetComponent<SpriteRenderer>().color = owner.colorLine;
                            line.GetComponent<Line>().root = this;
                        }
                    }
                    else
                    {
                        Destroy(line);
                    }
                }
                else
                {
                    pick.isOn = false;
                }
            }
            else //no current node
            {
                if (onMouseOver) //this
                {
                    if (Input.GetMouseButton(0)) //mouse down
                    {
                        if (!owner.currentNode)
                        {
                            owner.firstNode = this;
                        }
                        // The shared line may belong to another node, so this node only lights its
                        // ring instead of starting its own.
                        if (line)
                        {
                            pick.isOn = true;
                        }
                        else
                        {
                            GameController.main.audios[1].Play();
                            line = Instantiate(GameController.main.linePrefab, transform.localPosition, Quaternion.Euler(Vector3.zero));
                            line.GetComponent<SpriteRenderer>().color = owner.colorLine;
                            line.GetComponent<Line>().root = this;
                        }
                    }
                }
                else
                {
                    pick.isOn = false;
                }
                // Releasing the button drops the unfinished line whether or not the cursor is over
                // this node.
                if (!Input.GetMouseButton(0))
                {
                    Destroy(line);
                }
            }
        }
        onMouseOver = false;
    }

    void OnMouseOver()
    {
        onMouseOver = true;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Line")
        {
            // Skips the line that started here, so a line cannot connect back to its own root
            // node.
            if (coll.GetComponent<Line>().root != this)
            {
                // Records this node as the target on the entering line, then has the shared drag
                // line run Connect.
                coll.GetComponent<Line>().trackPoint = this;
                line.GetComponent<Line>().Connect();
            }
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag == "Line")
        {
            if (coll.GetComponent<Line>().root != this)
            {
            }
        }
    }

}
