/*
 * Runs a factory building: it registers with the team manager by its tag and shows its own build
 * GUI while selected. It also points BuildTank at its position so tanks spawn there, and
 * unregisters and explodes when GameUnit reports zero health.
 */
using UnityEngine;
using UnityEngine.AI;

public class Factory : GameUnit
{
    public GameObject factoryGui;
    public GameObject guiScripts;
    private bool displayGui;
    private Canvas canvas;
    public GameObject explosion;
    
    public GameObject tank;
    public Transform TankHighlight;
    public static int staticCost = 500;
    public int cost = 500;

    private GameObject teamManager;

    public AudioClip BuildingLost;
    public AudioClip explosion2;
    public AudioClip explosion3;

    // Start is called before the first frame update

    void Start()
    {
        TankHighlight.GetComponent<Renderer>().enabled = false;
        
        displayGui =  false;
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        // Replaces the prefab reference with a fresh instance parented to the scene Canvas, so
        // every later show or hide acts on this factory's own copy.
        factoryGui = Instantiate(factoryGui, new Vector3(-262f,-5f,0f), Quaternion.identity);
        factoryGui.transform.SetParent(canvas.transform, false);

        teamManager = GameObject.Find("PlayerTeamManager");
        // A factory tagged Player joins the player's team and one tagged Enemy joins the enemy
        // list. Any other tag leaves it unregistered.
        if(gameObject.tag == "Player")
        {
            teamManager.GetComponent<TeamManager>().AddUnitToTeam(gameObject);
        }
        else if (gameObject.tag == "Enemy")
        {
            teamManager.GetComponent<TeamManager>().AddEnemyUnit(gameObject);
        }
    }

    public override void ActivateObject()
    {
        displayGui = true;
        DisplayGUI(displayGui); 
        TankHighlight.GetComponent<Renderer>().enabled = true;
    }

    public override void DeactivateObject(GameObject nextObjectSelected, Vector3 targetPosition)
    {
        // if the next object selected is not the Gui, then deactivate the Gui
        // otherwise leave the factory Gui in place
        if (nextObjectSelected.tag != "Gui")
        {
            displayGui = false;
            DisplayGUI(displayGui);
            TankHighlight.GetComponent<Renderer>().enabled = false;
        }
    }

    public void DisplayGUI(bool display)
    {
        // Sets the spawn point before the GUI is shown, so SpawnTank places tanks at whichever
        // factory last showed or hid the panel.
        guiScripts.GetComponent<BuildTank>().buildPosition = transform.position;
        factoryGui.gameObject.SetActive(display);
    }

    // is called in GameUnit WHEN the health reaches 0
    public override void Destroy()
    {
        GetComponent<AudioSource>().PlayOneShot(BuildingLost, 1f);

        if (gameObject.tag == "Player")
        {
            teamManager.GetComponent<TeamManager>().RemoveUnitFromTeam(gameObject);
        }
        else if (gameObject.tag == "Enemy")
        {
            teamManager.GetComponent<TeamManager>().RemoveEnemyUnit(gameObject);
        }

        GameObject newExplosion = Instantiate(explosion, transform.position, Quaternion.identity);
        // Scaling to zero hides the factory at once, while the object and its AudioSource stay
        // alive two more seconds for the loss sound.
        transform.localScale = new Vector3(0f,0f,0f);
        Destroy(gameObject, 2f);
        Destroy(newExplosion, 4f);

        base.Destroy();
    }

    public void CheckBuild()
    {
        
    }

    public GameObject CreateUnit()
    {
        return Instantiate(tank, transform.position, Quaternion.identity);
    }

    void Update()
    {
        
    }
}
