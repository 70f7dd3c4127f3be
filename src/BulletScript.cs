using UnityEngine;

/// <summary>
/// The bullet that the big hero shoots; PlayerController sets its horizontal speed.
/// </summary>
public class BulletScript : MonoBehaviour
{
    public float velocityX;
}
