/*
 * Copies cameraPos's position onto this object every frame, leaving its rotation as is.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    public Transform cameraPos;
    void Update()
    {
        transform.position = cameraPos.position;
    }
}
