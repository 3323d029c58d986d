/*
 * Pans the camera when the reticule nears a screen edge, by turning edge proximity into a
 * Rigidbody velocity each frame.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public float moveSpeed;
    public float verticalSpeed;
    public float horizontalSpeed;
    Vector3 targetPosition;
    Vector3 offset;

    public GameObject reticule;
    
    private bool up;
    private bool down;
    private bool left;
    private bool right;

    void Awake()
    {
     
    }

    private void Start()
    {
        offset = transform.position; 
    }
    
    void Update()
    {
        Vector3 screenPos = Camera.main.WorldToViewportPoint(reticule.transform.position);

        left = false;
        right = false;
        up = false;
        down = false;
        
        // Viewport coordinates run from 0 to 1, so this checks whether the reticule is within 3%
        // of an edge.
        if (screenPos.x < 0.03)
        {
            left = true;
        } else if (screenPos.x > 0.97)
        {
            right = true;
        }
        
        if (screenPos.y < 0.03)
        {
            down = true;
        } else if (screenPos.y > 0.97)
        {
            up = true;
        }

        
        // Screen up and down drive world X, and left and right drive world Z. For example, a
        // reticule at viewport y 0.98 gives velocity (-moveSpeed, 0, 0).
        if (up)
        {
            verticalSpeed = -moveSpeed;
        } else if (down)
        {
            verticalSpeed = moveSpeed;
        }
        else
        {
            verticalSpeed = 0;
        }
        
        if (right)
        {
            horizontalSpeed = moveSpeed;
        } else if (left)
        {
            horizontalSpeed = -moveSpeed;
        }
        else
        {
            horizontalSpeed=0;
        }
        
        // Velocity is rewritten every frame, so the camera stops as soon as the reticule leaves
        // the edge bands.
        GetComponent<Rigidbody>().velocity = new Vector3(verticalSpeed, 0, horizontalSpeed); 
    }
}
