using System.Collections.Generic;
using UnityEngine;

public class Reticule : MonoBehaviour
{
    public Vector3 reticulePosition { get; set; }
    
    // currented selected game unity contains a vector 3 position which is used to
    // properly store the target pos
    private List<GameObject> currentlySelected;
    private List<GameObject> newSelection;

    // Start is called before the first frame update
    void Start()
    {
        // The hardware cursor starts hidden; UpdateReticuleColor shows it again on the first
        // non-enemy hit.
        Cursor.visible = false;
        currentlySelected = new List<GameObject>();
        newSelection = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateReticuleColor();
        
        if (Input.GetMouseButtonDown(0))
        {
            CheckObjectSelected();
        }
    }

    public void UpdateReticuleColor()
    {
        RaycastHit hit;
        
        // act like a ray, shoot one point to mouse position in 3d space
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // hit will contain the z ,x ,y position and can be accsessed by doing hit.point
        // which contains the vector 3 position, Physics.Raycast creates the ray, if collides
        // with something returns true and sets hit with the correct z,x,y cords
        if (Physics.Raycast (ray, out hit))
        {
            // move reticule to the pos, 
            Vector3 offset = new Vector3(0f,0.5f,0f);
            // Lifted half a unit so the reticule sits above the surface it hits.
            Vector3 position = hit.point + offset;
            transform.position = position;
            
            reticulePosition = position;
            // Over the GUI the 3D reticule is hidden so the normal cursor is used for the buttons.
            if (hit.collider.gameObject.tag == "Gui")
            {   
                Cursor.visible = true;
                GetComponent<Renderer>().enabled = false;
            }
            else if(hit.collider.gameObject.tag == "Enemy")
            {
                GetComponent<Renderer>().material.color = Color.red;
            }
            else
            {
                Cursor.visible = true;
                GetComponent<Renderer>().enabled = true;
                // Red only marks hovering an enemy; it goes back to blue once the ray leaves it.
                if (GetComponent<Renderer>().material.color == Color.red)
                {
                    GetComponent<Renderer>().material.color = Color.blue;
                }
            }
        }
    }

    public void CheckObjectSelected()
    {
        RaycastHit hit;
        
        // act like a ray, shoot one point to mouse position in 3d space
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // hit will contain the z ,x ,y position and can be accsessed by doing hit.point
        // which contains the vector 3 position, Physics.Raycast creates the ray, if collides
        // with something returns true and sets hit with the correct z,x,y cords
        if (Physics.Raycast (ray, out hit))
        {   
            // Reset each click so index 0 is always this click's hit.
            newSelection.Clear();

            if (hit.collider.tag != "Gui")
            {
                // add the selcted object to new selection list
                // if the list was empty, add the selction to currently selcted list
                newSelection.Add(hit.collider.gameObject); 
                // With nothing selected, the clicked object counts as the previous selection too
                // and is deactivated right after.
                if (currentlySelected.Count < 1)
                {
                    currentlySelected.Add(newSelection[0]);
                }    
            
            
                // deactivate all the currrently selected objects, this will also
                // send a msg to navigate the deselected unit
                new List<GameObject>(currentlySelected).ForEach(current =>
                {
                    if(current != null)
                    {
                        if (current.GetComponent<GameUnit>() != null
                            && current.tag != "Terrain" 
                            && current.tag != "Gui"
                            && current.tag != "Enemy")
                        {
                            // Passing the new target and hit point lets a unit react to the click,
                            // e.g. Factory keeps its GUI when the target is Gui.
                            current.GetComponent<GameUnit>().DeactivateObject(newSelection[0], hit.point);
                        }
                    }
                    else
                    {
                        currentlySelected.Remove(current);
                    }
                });
                
                // activate the new selection, the unit that the player chooses
                // find its virutal function in this script (GameUnity.cs) to find its behaviour
                // could be to move towards, stop and react at once to player or whatever
                if (newSelection[0] != null
                    && newSelection[0].tag != "Terrain"
                    && newSelection[0].tag != "Enemy"
                    && newSelection[0].GetComponent<GameUnit>() != null)
                {
                    newSelection[0].GetComponent<GameUnit>().ActivateObject();
                }  
            
                // add the new selection to currently selected and clear the new selection list
                currentlySelected.Clear();
                currentlySelected.Add(newSelection[0]);
            }
        }
    }

    public void AddMultipleUnits(List<GameObject> units)
    {
        // remove all objects from the unit list
        currentlySelected.Clear();
        
        // Iterates a copy because nulls are removed from the caller's list during the loop.
        new List<GameObject>(units).ForEach(unit =>
        {
            if (unit == null)
            {
                units.Remove(unit);
            }
            else if (unit.name == "TriggerRigidCollider"
                    && unit.tag != "Enemy")
            {
                unit.transform.parent.GetComponent<GameUnit>().ActivateObject();
                currentlySelected.Add(unit.transform.parent.gameObject);   
            }
        });
    }
}
