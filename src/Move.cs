using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
//file for our tanks
public class Move : GameUnit
{
    public static int StaticCost = 250;//cost of tank
    public int cost = 250; //cost to build tank
    /// <summary>
    /// Idle and Moving tanks attack the first enemy that comes in range. TrackingTarget chases a
    /// chosen enemy until it is in range. Attacking stands, turns and fires until the target dies
    /// or leaves range, then drives on to the destination.
    /// </summary>
    public enum TankStates { Idle, Moving, TrackingTarget, Attacking };//enumeratior for the tanks states
    public TankStates TankState;
    public float speed = 10.0f;
    private NavMeshAgent agent;
    public GameObject target;
    public Transform TankHighlight;
    public Rigidbody rocket;
    private Vector3 firePosition;
    private Vector3 destination;
    private float coolDownTime;
    private float timeStamp;
    List<GameObject> enemiesInRange;
    GameObject teamManager;
    public GameObject explosion;

    void Start()
    {
        teamManager = GameObject.Find("PlayerTeamManager");//finds team manager in the scene
        enemiesInRange = new List<GameObject>();//list for enemies in range
        TankHighlight.GetComponent<Renderer>().enabled = false;//disables renderer of highlight
        agent = GetComponent<NavMeshAgent>();//the agent drives the tank
        agent.speed = speed;
        coolDownTime = 1.0f;//cooldown time of tank
        // Until the tank gets an order, its destination is where it stands, so freeing a target
        // keeps it in place.
        destination = transform.position;
        TankState = TankStates.Idle;//set intial state to idle
        // The tag is read only here, so it must be set before the first frame. It must not change
        // before Destroy, which removes the tank by the same tag.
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
        // An offset from the tank's position, not a world point: 4 ahead along its facing and 2
        // up.
        firePosition = transform.forward * 4 + Vector3.up * 2;//set position of the tank cannon
        switch (TankState)
        {
            case TankStates.Idle:
            case TankStates.Moving:
                // A target found here goes straight to Attacking and skips TrackingTarget.
                SelectNewTarget();//enemies met in range on the way are attacked
                break;
            case TankStates.TrackingTarget://go after the target until it is in range
                // A destroyed target compares equal to null in Unity.
                if (target == null)
                {
                    FreeTarget();
                }
                else if (CheckTargetIsInRange())
                {
                    TankState = TankStates.Attacking;
                }
                else
                {
                    agent.SetDestination(target.transform.position);
                }
                break;
            case TankStates.Attacking:
                Attack();
                break;
        }
    }

    public override void ActivateObject()
    {
        TankHighlight.GetComponent<Renderer>().enabled = true;
    }

    /// <summary>
    /// An enemy selected after this tank becomes its target; anything else sends it to the clicked point.
    /// </summary>
    public override void DeactivateObject(GameObject nextObjectSelected, Vector3 targetPosition)
    {
        TankHighlight.GetComponent<Renderer>().enabled = false;
        // nextObjectSelected must not be null. Anything not tagged Enemy, including own units and
        // the ground, counts as a move order.
        if (nextObjectSelected.tag == "Enemy")
        {
            target = nextObjectSelected;
            // Attack may have stopped the agent.
            agent.isStopped = false;
            TankState = TankStates.TrackingTarget;
        }
        else
        {
            MoveAndAttack(targetPosition);
        }
    }

    // drives to the position, attacking enemies that it meets in range on the way
    public void MoveAndAttack(Vector3 position)
    {
        destination = position;
        FreeTarget();
    }

    void FireRocket(Vector3 direction) //function for firing rockets
    {
        Rigidbody rock = Instantiate(rocket, transform.position + firePosition, Quaternion.Euler(transform.rotation.eulerAngles.x+180, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));//instantiation of the rocket
        // direction is the target's world position. The rocket flies from the cannon toward it at
        // 50 units a second, so a target 25 units away is reached in about half a second.
        Vector3 vel = (direction - (transform.position + firePosition)).normalized;//vector 3 normalize velocity of the rocket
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
        Destroy(gameObject);//destroy the tank game object
        Destroy(ex, 4.0f);//destoy explosion
        base.Destroy();
    }

    public void Attack()
    {
        // This check also drops destroyed enemies from the list.
        if (!CheckTargetIsInRange()) //a target destroyed or gone out of range frees the tank
        {
            FreeTarget();
            return;
        }
        agent.isStopped = true; //stop to fire
        Vector3 direction = target.transform.position - transform.position; //Get the vector between the enemy and the tank
        // 5 radians a second, which at 30 frames a second is about 0.17 radians, near 10 degrees,
        // per frame. A maxMagnitudeDelta of 0 keeps the facing at length 1.
        float singleStep = 5.0f * Time.deltaTime; //Calculate the amount to step towards the enemy each frame
        Vector3 newDirection = Vector3.RotateTowards(transform.forward, direction, singleStep, 0.0f);
        transform.rotation = Quaternion.LookRotation(newDirection);//turn the tank towards the target

        float rotationTolerance = 10.0f; //The tolerance of the angle we can fire from
        // With a 1 second cooldown the tank fires at most one rocket a second. timeStamp starts at
        // 0, so the first shot comes as soon as the tank faces its target.
        if (Vector3.Angle(transform.forward, direction) < rotationTolerance) //If we are facing the target within the tolerance
        {
            if (timeStamp < Time.time) //Check to see if our tank is off cooldown
            {
                timeStamp = Time.time + coolDownTime; //set our tank to the next cooldown time
                FireRocket(target.transform.position); //Fire rocket at the position of our target
            }
        }
    }

    // drops the target and drives on to the destination
    void FreeTarget()
    {
        target = null;
        agent.isStopped = false;
        agent.SetDestination(destination);
        TankState = TankStates.Moving;
    }

    public void ObjectInRange(GameObject target) //Whenever an enemy gets in the tanks range, add it to a list of enemies
    {
        // Only units of the other side are listed. Untagged objects and own units are ignored.
        if (this.tag == "Player" && target.tag == "Enemy")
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
        // Removes one entry, and a unit that is not listed is ignored.
        enemiesInRange.Remove(unit); //If enemy leaves our tanks range, remove it from the list of enemies
    }

    public bool CheckTargetIsInRange() //Check to see if the current target is in the list of enemies
    {
        enemiesInRange.RemoveAll(enemy => enemy == null); //If there is a null enemy in list, remove it.
        return target != null && enemiesInRange.Contains(target);
    }

    public void SelectNewTarget() //Find a new target to attack
    {
        if (enemiesInRange.Count > 0) //If there are enemies in the list, pick the first one
        {
            // The earliest entry still in range.
            target = enemiesInRange[0];
            TankState = TankStates.Attacking;
        }
    }
}
