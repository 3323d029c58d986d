using UnityEngine;

public class RangeCollider : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// A hit on a child named TriggerRigidCollider is reported as its parent, so receivers get the
    /// unit root.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {

        if (other.name == "TriggerRigidCollider")
        {
            // Goes to this object and its parents; if none have ObjectInRange, Unity logs an
            // error.
            SendMessageUpwards("ObjectInRange", other.gameObject.transform.parent.gameObject);
        }
        else
        {
            SendMessageUpwards("ObjectInRange", other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name == "TriggerRigidCollider")
        {
            SendMessageUpwards("ObjectOutOfRange", other.gameObject.transform.parent.gameObject);
        }
        else
        {
            SendMessageUpwards("ObjectOutOfRange", other.gameObject);
        }
    }
}
