using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = System.Object;

// this class is the AI that decides the next move of the enmy
// it includes script and varible for specifying that decision
// making process
public class GameAI : MonoBehaviour
{
    // spawn cool down explained
    // spawns a unit every spawnUnitCoolDown many seconds
    public float spawnUnitCoolDownTime;
    private float spawnUnitTimeStamp;

    // determines the speed at which the enemy moves its units
    // essentually how many seconds between moves of each unit
    public float moveUnitCoolDownTime;
    private float moveUnitTimeStamp;

    // determines how long the enemy will wait before it 
    // starts doing anything
    public float initialWaitTime;

    // the default unit to be spawned
    public GameObject tank;

    // a list of all the enemy factories
    public List<GameObject> factories;

    // a list of all the enemy units
    private List<GameObject> enemyUnits;

    // keeps track of which unit is selected for the next move
    private int unitSelected;

    // scales all the stats on a level based on the
    // chosen difficultly
    public int difficulty;

    // Start is called before the first frame update
    void Start()
    {
        GameObject stateManager = GameObject.Find("StateManager");
        difficulty = stateManager.GetComponent<ButtonManager>().difficulty;
        // Wait is difficulty times 5 seconds, e.g. difficulty 2 gives 10 s; higher difficulty
        // makes the enemy slower here.
        initialWaitTime = difficulty * 5;
        
        spawnUnitTimeStamp = 0f;
        // The cooldown includes load time plus the initial wait, so every spawn gap equals that
        // sum, not just the wait.
        spawnUnitCoolDownTime = Time.timeSinceLevelLoad + initialWaitTime;

        // First move is allowed 2*difficulty seconds after load, e.g. 4 s for difficulty 2.
        moveUnitTimeStamp = Time.timeSinceLevelLoad + (2*difficulty);
        moveUnitCoolDownTime = difficulty*2;

        enemyUnits = new List<GameObject>();

        unitSelected = 0;
    }

    // Update is called once per frame
    void Update()
    {
         if (spawnUnitTimeStamp < Time.timeSinceLevelLoad)
         {
             // Timestamp starts at 0, so the first spawn happens on the first frame.
             spawnUnitTimeStamp = Time.timeSinceLevelLoad + spawnUnitCoolDownTime;
             SpawnEnemyUnit();
         }
         
         if (moveUnitTimeStamp < Time.timeSinceLevelLoad)
         {
             moveUnitTimeStamp = Time.timeSinceLevelLoad + moveUnitCoolDownTime;
             MoveEnemyUnits();
         }
    }

    // chooses a random factory and spawns a tank
    private void SpawnEnemyUnit()
    {
        // just an extra check to ensure that the list isnt empty before spawning a tank
        if (factories.Count > 0)
        {
            // Upper bound is exclusive for ints, so every index is valid.
            int factoryNum = Random.Range(0, factories.Count);

            if (factories[factoryNum] == null)
            {
                // A destroyed factory is dropped this tick and nothing spawns until the next
                // cooldown.
                factories.Remove(factories[factoryNum]);
            }
            else
            {
                enemyUnits.Add(factories[factoryNum].GetComponent<Factory>().CreateUnit());
            }
        }
      
    }

    private void MoveEnemyUnits()
    {
        // Destroyed tanks compare equal to null in Unity, so this purges dead units before
        // indexing.
        enemyUnits.RemoveAll(unit => unit == null);
        
        if (enemyUnits.Count > 0)
        {
            GameObject[] units = GameObject.FindGameObjectsWithTag("Player");
            // Range(0, 0) returns 0, so num is only used after the length check below.
            int num = Random.Range(0, units.Length);

            if (units.Length > 0)
            {
                // Wraps the round-robin index when units were removed, e.g. index 5 with 3 units
                // resets to 0.
                if (unitSelected > enemyUnits.Count-1)
                {
                    unitSelected = 0;
                }

                if (enemyUnits[unitSelected] != null
                    && units[num] != null)
                {
                    enemyUnits[unitSelected].GetComponent<Move>().MoveAndAttack(units[num].transform.position);
                    // Each call moves only one tank, one after another, toward a randomly chosen
                    // player object.
                    unitSelected++;
                }
            }
        }
    }
}
