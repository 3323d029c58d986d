/*
 * Drag-selects several units at once. A drag stretches a cube from the start point to the
 * reticule, and its child collision cube reports what it touches. On release, the gathered list
 * goes to Reticule.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighlightMultipleUnits : MonoBehaviour
{
    public GameObject dragCube;

    public GameObject reticule;

    public Vector3 startPos;

    private float scaleX;
    private float scaleY;

    private bool selectingUnits;
    
    private List<GameObject> unitsSelected;
    
    // Start is called before the first frame update
    void Start()
    {
        unitsSelected = new List<GameObject>();
        selectingUnits = false;
        
        dragCube.transform.localScale = new Vector3(0,80,0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseDrag()
    {
        if (reticule != null)
        {
            if (selectingUnits)
            {
                // The cube's size is the distance from the start point to the reticule. With start
                // x 5 and reticule x 2, scaleX is 3, giving an X scale of 30.
                scaleX = startPos.x - reticule.GetComponent<Reticule>().reticulePosition.x; 
                scaleY = reticule.GetComponent<Reticule>().reticulePosition.z - startPos.z;
                
                dragCube.transform.position = startPos;
                dragCube.transform.localScale = new Vector3(scaleX*10,80,scaleY*10);
            }
            else 
            {
                // The first drag frame only resets and records the start, and later frames stretch
                // the cube.
                unitsSelected.Clear();    
                startPos = reticule.GetComponent<Reticule>().reticulePosition;
                selectingUnits = true;
                scaleX = 0;
                scaleY = 0;
                dragCube.transform.localScale = new Vector3(scaleX,0,scaleY);
            }
        }
    }

    private void OnMouseDown()
    {
        unitsSelected.Clear();
        
        if (reticule != null)
        {
            startPos = reticule.GetComponent<Reticule>().reticulePosition;
            scaleX = 0;
            scaleY = 0;
        }
    }

    private void OnMouseUp()
    {
        selectingUnits = false;
        
        if (reticule != null)
        {
            startPos = reticule.GetComponent<Reticule>().reticulePosition;
            scaleX = 0;
            scaleY = 0;   
            
            // Reticule keeps only entries named TriggerRigidCollider that are not tagged Enemy,
            // and it removes null entries from this same list.
            reticule.GetComponent<Reticule>().AddMultipleUnits(unitsSelected);
        }
        dragCube.transform.localScale = new Vector3(scaleX,0,scaleY);
    }

    public void CollisionDetected(Collision collision)
    {
        // Each collision enter adds its object, so the same unit can appear more than once.
        unitsSelected.Add(collision.gameObject);
    }
}
