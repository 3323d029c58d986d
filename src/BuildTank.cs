using UnityEngine;

public class BuildTank : MonoBehaviour
{
    public GameObject tank;

    public GameObject teamManager;
    
    public Vector3 buildPosition { get; set; }

    // Start is called before the first frame update
    void Start()
    {
  
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Charges the player the tank cost before the tank appears; the gold is deducted even if
    /// instantiation later fails.
    /// </summary>
    public void SpawnTank()
    {
        // Looked up by name on every call, so the scene must contain an object called
        // PlayerTeamManager.
        teamManager = GameObject.Find("PlayerTeamManager");
        teamManager.GetComponent<TeamManager>().DepleteGold(Move.StaticCost);
        
        // buildPosition is set by Factory.DisplayGUI, so the tank appears at the factory whose GUI
        // was opened last.
        Instantiate(tank, buildPosition, Quaternion.identity);
    }
}
