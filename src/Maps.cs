/*
 * Holds serialized node positions and a lockOneWay flag; GetPosition returns the positions only
 * for one exact pass value and null otherwise.
 */
using UnityEngine;

public class Maps : MonoBehaviour
{
    public bool lockOneWay;
    [SerializeField]
    Vector2[] positions;

    public Vector2[] GetPosition(int pass)
    {
        if (pass == 1232123456)
            return positions;

        else return null;
    }
}
