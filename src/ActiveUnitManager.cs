using UnityEngine;

public class ActiveUnitManager : MonoBehaviour
{
    public GameObject activeObject;

    public void UpdateActiveObjcet(GameObject activeObject)
    {
        this.activeObject = activeObject;
    }
}
