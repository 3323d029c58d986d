/*
 * Starts placing a structure: each build method spawns a build-check object at this object's
 * position and tells its checkBuild component which prefab, factory or turret, it is placing.
 */
using UnityEngine;

public class BuildUnit : MonoBehaviour
{
    public GameObject buildCheck;

    public GameObject factory;

    public GameObject turret;

    public GameObject buildCheckInstance;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BuildFactory()
    {
        // Only the most recent build-check instance is kept here; a second call replaces the
        // reference without removing the first instance.
        buildCheckInstance = Instantiate(buildCheck, transform.position, Quaternion.identity);
        buildCheckInstance.GetComponent<checkBuild>().buildUnit = factory;
    }
    
    public void BuildTurret()
    {
        buildCheckInstance = Instantiate(buildCheck, transform.position, Quaternion.identity);
        buildCheckInstance.GetComponent<checkBuild>().buildUnit = turret;
    }
}
