using UnityEngine;

// this cube is on the side of the build check structure 
// it checks if it is touching the ground, every time a 
// cube is not touching the ground the structure cant build
public class CheckBuildContactCube : MonoBehaviour
{
    // is upper right lower left
    checkBuild parentScript;

    private bool touchingGround;

    public int point;

    // Start is called before the first frame update
    void Start()
    {
        // Each cube reports its corner to the parent through point; the parent allows building
        // only while all corners report contact.
        touchingGround = false;
        
        parentScript = transform.parent.gameObject.GetComponent<checkBuild>();
        
        // Hidden at start; the colour changes below only show if the renderer is re-enabled.
        GetComponent<Renderer>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Stay fires every physics step while in contact, so the parent is told true repeatedly, not
    /// once.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        gameObject.GetComponent<Renderer>().material.color = Color.green;
        parentScript.TouchingGround(point, true);
    }

    void OnCollisionExit(Collision collision)
    {
        gameObject.GetComponent<Renderer>().material.color = Color.red;
        parentScript.TouchingGround(point, false);
    }
}
