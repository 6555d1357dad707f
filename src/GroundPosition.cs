/*
 * Moves its object to the given world point; the parameter matches the OnUpdatePositionGround
 * events.
 */
using UnityEngine;

public class GroundPosition : MonoBehaviour
{
    public void SetNewPosition(Vector3 groundPos)
    {
        transform.position = groundPos;
    }
}
