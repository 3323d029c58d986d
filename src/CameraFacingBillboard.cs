using UnityEngine;
    //class for rotating the start effect to face player
public class CameraFacingBillboard : MonoBehaviour
{
	private Camera m_Camera;    //start effect fetches camera native component

	void Start ()
	{
		// Needs an object tagged MainCamera in the scene, otherwise Update has no camera to copy.
		m_Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();     //finds camera and gets component
	}

	void Update ()
	{
		// Copies the camera's orientation rather than aiming at its position, so the sprite stays
		// parallel to the screen.
		transform.LookAt (transform.position + m_Camera.transform.rotation * Vector3.forward,  //start effect looks at camera's position
			m_Camera.transform.rotation * Vector3.up);      //sets u vector of start to the cameras rotation
	}
}
