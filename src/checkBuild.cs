/*
 * Placement preview for a building that follows the mouse each frame and shows green or red for
 * whether it can be placed. A left click on a valid spot charges gold through
 * TeamManager.DepleteGold, instantiates buildUnit and then destroys the preview. A spot is valid
 * only when no collisions are counted, TouchingGround has reported all five contact points
 * touching, and the collider is enabled.
 */
using UnityEngine;
    //used as a placement script for placing buildings
public class checkBuild : MonoBehaviour {

    private int colliding; //obstacles that the preview overlaps
    private int pointsTouchingGround;
    private bool[] pointsTouching;
    private bool allPointsOnGround;

    public GameObject buildUnit;
    public GameObject teamManager;
    public float radius = 4.5f;
    private int contactPoints = 5;

	// Use this for initialization
	void Start () {
        pointsTouching = new bool[contactPoints];
    }
	
	// Update is called once per frame
	void Update () {

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out hit))
        {
            // The preview sits at the ray's hit point, lifted by radius on the Y axis.
            transform.position = hit.point + new Vector3(0, radius, 0);
            if (hit.collider.gameObject.tag == "Gui")
            {
                Cursor.visible = true;
                GetComponent<Renderer>().enabled = false;
                GetComponent<Collider>().enabled = false;
            }
            else
            {
                Cursor.visible = false;
                GetComponent<Renderer>().enabled = true;
                GetComponent<Collider>().enabled = true;
            }
        }
        Debug.Log("points touching" + pointsTouchingGround);

        allPointsOnGround = true;

        // The flags start false, so the preview stays red until every one of the five points has
        // reported touching.
        for(int i = 0; i < contactPoints; i++)
        {
            if(pointsTouching[i] == false)
            {
                allPointsOnGround = false;
            }
        }


        if (colliding == 0 && allPointsOnGround == true && GetComponent<Collider>().enabled)
        {
            gameObject.GetComponent<Renderer>().material.color = Color.green;
            if (Input.GetMouseButtonDown(0))
            {
                teamManager = GameObject.Find("PlayerTeamManager");

                if(buildUnit.GetComponent<Factory>() != null)
                {
                    teamManager.GetComponent<TeamManager>().DepleteGold(buildUnit.GetComponent<Factory>().cost);

                    Instantiate(buildUnit, transform.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
                }
                else
                {
                    // A build unit without a Factory is expected to hold its Turret on its first
                    // child, which is where its cost is read from.
                    teamManager.GetComponent<TeamManager>().DepleteGold(buildUnit.transform.GetChild(0).GetComponent<Turret>().cost);

                    Instantiate(buildUnit, transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
                }
                
                Destroy(gameObject);
            }
        }
        else
        {
            gameObject.GetComponent<Renderer>().material.color = Color.red;
        }
	}

    public void TouchingGround(int contactPoint, bool touching)
    {
        // contactPoint must be from 0 to 4, since the array holds contactPoints entries.
        pointsTouching[contactPoint] = touching;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Enter and exit keep a running count of overlapping bodies, and placement needs it to be
        // back at zero.
        colliding++;
    }

    void OnCollisionExit(Collision collision)
    {
        colliding--;
    }
}
