using UnityEngine;

/// <summary>
/// Keeps the camera on the player.
/// </summary>
public class CameraController : MonoBehaviour
{
    [SerializeField] private Transform target;

    public void SnapToPosition()
    {
        transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
    }
}
