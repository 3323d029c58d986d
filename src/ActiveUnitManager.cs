/*
 * Stores whichever GameObject was last passed in as the active object.
 */
using UnityEngine;

public class ActiveUnitManager : MonoBehaviour
{
    public GameObject activeObject;

    public void UpdateActiveObject(GameObject activeObject)
    {
        this.activeObject = activeObject;
    }
}
