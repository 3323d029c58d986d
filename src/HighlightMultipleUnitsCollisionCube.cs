using UnityEngine;

public class HighlightMultipleUnitsCollisionCube : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        // The cube must sit two levels under the HighlightMultipleUnits object or this lookup
        // fails.
        transform.parent.transform.parent.GetComponent<HighlightMultipleUnits>().CollisionDetected(collision);
    }
}
