using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
    //class for the teammanager which inherits MonoBehaviour
public class TeamManager : MonoBehaviour {

	public Canvas canvas;   //canvas containing all objects
	private List<GameObject> units;  //all the units of the player
	private List<GameObject> enemyUnits; //all the units of the enemy
	public Canvas endOfLevel;   //end of level screen
	private float timeStamp;    //used to delay incrementing gold
	private int totalUnits;   //units that joined the team in total
	private int totalEnemyUnits;   //enemies that joined in total
	private int gold;   //gold count 
	private int maxEnemyUnits;  //max enemies present in map
	private float coolDownTime = 1f; //initial timestamp for gold increase
	private float startTime;    //time the map was started
	private float endTime;  //end time when the map is done

	void Awake() 
	{ 
		units = new List<GameObject>();  //on awake for team manager
		enemyUnits = new List<GameObject> ();   //assigned enemy list and new list at awake
	}
	void Start() 
	{
		startTime = Time.timeSinceLevelLoad;    //set time launched to time on load of map
		maxEnemyUnits = 0;  //max enemy units is set to 0;
		GameObject state = GameObject.Find ("StateManager");    //state manager fetched from scene
		// Difficulty values other than 2, 3 or 4 leave gold at zero.
		switch (state.GetComponent<ButtonManager> ().difficulty)    //gold is set based on the difficulty
		{
		case 2:
			gold = 200;
			break;
		case 3:
			gold = 700;
			break;
		case 4:
			gold = 1400;
			break;
		}
		UpdateGui ();   //update the gui

	}
	void Update() 
	{
		// timeStamp starts at zero, so the first 5 gold arrives on the first frame, then every
		// coolDownTime (1 s) after, about 300 gold a minute.
		if (timeStamp < Time.timeSinceLevelLoad)    //timestamp is updated every second
		{
			timeStamp = Time.timeSinceLevelLoad + coolDownTime;     //set timestamp to timesinceloaded + 1
			IncrementGold (5);  //players gold is incremented
		}
		if (Input.GetKeyDown ("escape"))    //if the escape key is pressed
		{
			if (SceneManager.GetActiveScene ().name != "Main Menu") 
			{
				// StateManager is destroyed before returning to the menu so a fresh one is used
				// next time.
				Destroy(GameObject.Find("StateManager"));
				endOfLevel.GetComponent<EndOfLevel> ().MainMenu (); //go back to main menu
			}
		}
	}
	public void AddUnitToTeam(GameObject unit) 
	{
		units.Add(unit);    //add unit to list
		totalUnits = totalUnits + 1;    //total units is increased
		Debug.Log ("number of units:" + totalUnits);  //total units mssg sent
		UpdateGui ();   //update gui
	}
	public void AddEnemyUnit(GameObject unit)   //same as addunittoteam except for enemies
	{
		// totalEnemyUnits counts every enemy ever added and never goes down, so it doubles as the
		// spawn total for the kills stat.
		totalEnemyUnits = totalEnemyUnits + 1;
		enemyUnits.Add (unit);
		Debug.Log ("max number of Enemies:" + totalEnemyUnits);
		UpdateGui ();
	}
	public void RemoveEnemyUnit(GameObject unit)
	{
		enemyUnits.Remove (unit);   //remove an enemy on destroy of turrets
		Debug.Log ("number of enemies:" + enemyUnits.Count);    //enemy count check mssg
		// Emptying the enemy list is the win condition; the check runs on every removal, so the
		// end screen shows as soon as the last enemy goes.
		if (enemyUnits.Count <= 0)  //if there are no enemies
		{
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur> ().enabled = true;  //blur is applied to the level
			endOfLevel.gameObject.SetActive (true); //display the end of level screen
			endOfLevel.transform.Find ("WinLossImage").transform.Find ("WinText").gameObject.SetActive (true);  //win text is  made active
			EndGameStats ();    //end game stats applied
			Debug.Log ("You Win!");
		}
		UpdateGui ();
	}
	public void RemoveUnitFromTeam(GameObject unit) 
	{
		units.Remove(unit);     //remove unit from team on destroy of turret
		// Emptying the player list is the loss condition, checked the same way as the win.
		if(units.Count <= 0)    //if there are no units in the team
		{
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;   //blur is applied
			endOfLevel.gameObject.SetActive(true);  //end of level screen is made active 
			endOfLevel.transform.Find("WinLossImage").transform.Find("LoseText").gameObject.SetActive(true);    //lose text is applied
			EndGameStats (); //end game stats of level are applied
			Debug.Log("You Lose");
		}
		UpdateGui();
	}

	public void DepleteGold(int gold) {
		// Gold is clamped at zero instead of going negative when the cost exceeds the balance.
		if(this.gold - gold < 0)
			this.gold = 0;
		else
			this.gold -= gold;

		UpdateGui();
	}

	public void IncrementGold(int gold)
	{
		this.gold += gold;  //increments gold to the team managers gold
		UpdateGui();
	}

	public int GetNumberOfUnits() 
	{
		return units.Count; //return unit count
	}

	public void EndGameStats()  //end game stats
	{
		endTime = Time.timeSinceLevelLoad;   //gets the current time
		// Elapsed time is cut to whole seconds first; 125.7 s shows as 2:5, since seconds are not
		// zero-padded.
		int minutes = (int)(endTime - startTime) / 60;  //time is calc and divided to minutes
		int seconds = (int)(endTime - startTime) % 60;  //time is calc and divided to seconds
		Debug.Log("Time:" + (endTime - startTime));
		endOfLevel.transform.Find ("Time").GetComponent<UnityEngine.UI.Text> ().text = "Time " + minutes + ":" + seconds;   //time is applaed to the stats
		// Example: 6 enemies spawned and 2 left gives 4 destroyed.
		int enemiesKilled = totalEnemyUnits - enemyUnits.Count;    //enemies killed are enemies spawned in total - enemies on the map   
		int unitsLost = totalUnits - units.Count; //units lost in total - units remaing
		string difficulty = string.Empty;   //get difficulty string
		GameObject state = GameObject.Find ("StateManager");    
		// Lower difficulty numbers are harder and start with less gold, matching the amounts set
		// in Start.
		switch (state.GetComponent<ButtonManager> ().difficulty)    //switch for the difficulty
		{
		case 2:
			difficulty = "Hard";    //diff is equal to hard
			break;
		case 3:
			difficulty = "Medium";  //diff is equal to medium
			break;
		case 4:
			difficulty = "Easiest"; //diff = easiest
			break;
		}
		//sets the end game stats to display in end of level screen
		endOfLevel.transform.Find ("Difficulty").GetComponent<UnityEngine.UI.Text> ().text = "Difficulty: " + difficulty;    
		endOfLevel.transform.Find ("Kills").GetComponent<UnityEngine.UI.Text> ().text = "Units Destroyed: " + enemiesKilled;   
		endOfLevel.transform.Find ("Deaths").GetComponent<UnityEngine.UI.Text> ().text = "Units Lost: " + unitsLost;    
	}   //update all gui items if gold resources change
	public void UpdateGui()
	{
		// Without a canvas the method does nothing, so gold still changes but no button or label
		// is updated.
		if (canvas != null)
		{
			if (gold < Factory.staticCost) {
				canvas.transform.FindChild ("BuildingsPanel").transform.FindChild ("Factory").GetComponent<Button> ().interactable = false;
			} else {
				canvas.transform.FindChild ("BuildingsPanel").transform.FindChild ("Factory").GetComponent<Button> ().interactable = true;
			}

			if (gold < Turret.StaticCost) {
				canvas.transform.FindChild ("BuildingsPanel").transform.FindChild ("Turret").GetComponent<Button> ().interactable = false;
			} else {
				canvas.transform.FindChild ("BuildingsPanel").transform.FindChild ("Turret").GetComponent<Button> ().interactable = true;
			}

			if (gold < Move.StaticCost) {
				// Tank buttons live in cloned TankPanel objects, so every direct child of the
				// canvas is searched by name.
				foreach (Transform child in canvas.transform) {
					if (child.name == "TankPanel(Clone)") {
						child.FindChild ("Tank").GetComponent<Button> ().interactable = false;
					}
				}
			} else {
				foreach (Transform child in canvas.transform) {
					if (child.name == "TankPanel(Clone)") {
						child.FindChild ("Tank").GetComponent<Button> ().interactable = true;
					}
				}
			}

			Text goldText = canvas.transform.FindChild ("GoldPanel").transform.FindChild ("Text").GetComponent<Text> ();
			goldText.text = "Gold: " + this.gold;
		}
	}
}
