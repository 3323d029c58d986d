using System.Collections.Generic;
using UnityEngine;
//file for our turrets
public class Turret : GameUnit
{
    public static int StaticCost = 150;//cost of turret
    public int cost = 150; //cost to build turret
    public enum TankStates { Idle, Moving, TrackingTarget, Attacking };//enumeratior for the turrets states
    public TankStates TankState;
    public float speed = 10.0f;
    private UnityEngine.AI.NavMeshAgent agent;
    public float range;
    public GameObject target;
    public Transform TankHighlight; 
    public Rigidbody rocket;
    private Vector3 firePosition;
    private float coolDownTime;
    private float timeStamp;
    List<GameObject> enemiesInRange;
    GameObject teamManager;
    private bool enemyInRange = false;
    public GameObject explosion;

    void Start()
    {
        teamManager = GameObject.Find("PlayerTeamManager");//finds team manager in the scene
        enemiesInRange = new List<GameObject>();//list for enemies in range
        TankHighlight.GetComponent<Renderer>().enabled = false;//disables renderer of highlight
        coolDownTime = 1.0f;//cooldown time of turret
        // Range and cooldown are set in code, so values entered in the inspector are replaced at
        // start.
        range = 5.0f;//range of turret
        TankState = TankStates.Idle;//set intial state to idle
        // The tag decides which side the turret joins; it must be set before Start runs.
        if (gameObject.tag == "Player")//if tag is player then add to teammanager
        {
            teamManager.GetComponent<TeamManager>().AddUnitToTeam(gameObject);
        }
        if (gameObject.tag == "Enemy")//if tag is enemy then add to enemy manager
        {
            teamManager.GetComponent<TeamManager>().AddEnemyUnit(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The muzzle offset is recomputed every frame from the current facing: 4 units forward and
        // 2 up.
        firePosition = transform.forward * 4 + Vector3.up * 2;//set position of each turret head cannon
        switch (TankState)//switch for the state of selected tank
        {
            case TankStates.TrackingTarget:
                TrackAttack();
                break;
            case TankStates.Idle:
                SelectNewTarget();
                break;
        }
    }
		public override void ActivateObject()
		{
        GameObject.Find("Reticule").GetComponent<Renderer>().material.color = Color.green; //Colors reticle based on if this is correct placemet spot

			


        TankHighlight.GetComponent<Renderer>().enabled = true;
		}

		public override void DeactivateObject(GameObject nextObjectSelected, Vector3 targetPosition) {
			TankHighlight.GetComponent<Renderer>().enabled = false;
            GameObject.Find("Reticule").GetComponent<Renderer>().material.color = Color.blue; //Colors reticle based on if this is correct placemet spot

            // Selecting an enemy after this turret makes it the target, so the player can order an
            // attack.
            if (nextObjectSelected.tag == "Enemy")
			{
				target = nextObjectSelected;
				TankState = TankStates.TrackingTarget;
			}
		}
    void FireRocket(Vector3 direction) //function for firing rockets
    {
            // Adding 180 to the x angle turns the spawned rocket over, presumably so its model
            // points along the shot.
            Rigidbody rock = Instantiate(rocket, transform.position + firePosition, Quaternion.Euler(transform.rotation.eulerAngles.x+180, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));//instantiation of the rocket
            Vector3 vel = (direction - (transform.position + firePosition)).normalized;//vector 3 normalize velocity of the rocket
            // The shot aims at the target's position at firing time, at 50 units per second, and
            // does not follow a moving target.
            rock.velocity = vel * 50;//rocket velocity
    }

        /// <summary>
        /// Leaving the team before destroying can end the level right away when this was the last
        /// unit of its side.
        /// </summary>
        public override void Destroy()
        {
            if (gameObject.tag == "Player")//if player destroyed remove from team
            {
                teamManager.GetComponent<TeamManager>().RemoveUnitFromTeam(gameObject);
            }
            if (gameObject.tag == "Enemy")//if enemy destroyed remove from enemy team
            {
                teamManager.GetComponent<TeamManager>().RemoveEnemyUnit(gameObject);
            }
            GameObject ex = Instantiate(explosion, transform.position, Quaternion.identity);//instantiate explosion
            Destroy(gameObject);//destroy the turret game object
            Destroy(ex, 4.0f);//destoy explosion
            base.Destroy();
        }
    public void TrackAttack()
    {
        if (CheckTargetIsInRange()) //Check to see if the enemy we currently have is in range
        {
            Vector3 direction = target.transform.position - transform.position; //Get the vector between the enemy and the turret
            // Turns at up to 5 radians per second, about 286 degrees, scaled by frame time.
            float singleStep = 5.0f * Time.deltaTime; //Calculate the amount to step towards the enemy each frame

            //Take the forward vector, and rotate it towards the relative position of the target by a given step
            Vector3 newDirection = Vector3.RotateTowards(transform.forward, direction, singleStep, 0.0f);
            Debug.DrawRay(transform.position, newDirection, Color.red);//Draw a red line of length one between the target and the turret

            transform.rotation = Quaternion.LookRotation(newDirection);//Find a rotation for the turret to look at the newDirection Vector

            float rotationTolerance = 10.0f; //The tolerance of the angle we can fire from

            // Fires only once the facing is within 10 degrees of the target, and at most once per
            // cooldown.
            if (Vector3.Angle(transform.forward, target.transform.position - transform.position) < rotationTolerance) //If we are facing the target within the tolerance
            {
                if (timeStamp < Time.time) //Check to see if our turret is off cooldown
                {
                    timeStamp = Time.time + coolDownTime; //set our turret to the next cooldown time
                    FireRocket(target.transform.position); //Fire rocket at the position of our target
                }
            }
        }
        // A destroyed target reads as null, so the turret goes back to Idle and picks a new one.
        if (target == null)//if target is not selected then make tank state idle
        {
            TankState = TankStates.Idle;
        }
    }
    public void ObjectInRange(GameObject target) //Whenever an enemy gets in the turrets range, add it to a list of enemies
    {
        // Only opposing units are tracked: Player turrets collect Enemy units and Enemy turrets
        // collect Player units.
        if (this.tag == "Player" && target.tag == "Enemy") //Depending on the tag of this turret, the enemy we add will differ in tag
        {
            enemiesInRange.Add(target);
        }
        else if (this.tag == "Enemy" && target.tag == "Player")
        {
            enemiesInRange.Add(target);
        }
    }
    public void ObjectOutOfRange(GameObject unit)
    {
        enemiesInRange.Remove(unit); //If enemy leaves our turrets range, remove it from the list of enemies
        if (unit == target) //a target that leaves range frees the turret to pick another
        {
            TankState = TankStates.Idle;
        }
    }
    public bool CheckTargetIsInRange() //Check to see if the current target is in the list of enemies
    {
        // Units destroyed while in range never trigger an exit, so null entries are removed before
        // checking.
        enemiesInRange.RemoveAll(enemy => enemy == null); //If there is a null enemy in list, remove it.

        if (target != null)
        {
            if (enemiesInRange.Contains(target.gameObject)) //If our list of enemies contains the target, return true
            {
                return true;
            }
            return false;
        }
        return false;
    }

    public void SelectNewTarget() //Find a new target to attack
    {
        if (enemiesInRange.Count > 0) //If there are enemies in the list, pick the first one
        {
            // The first entry, usually the one that entered range earliest, becomes the target.
            target = enemiesInRange[0];
            TankState = TankStates.TrackingTarget;
        }
    }
}
