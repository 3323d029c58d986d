using UnityEngine;
using UnityEngine.UI;

public abstract class GameUnit : MonoBehaviour
{
    public float maxHealth;
    
    public float Health { get; set; }
    public int cost { get; set; }
    
    public float health;
    private GameObject nextObjectSelected;

    // this is specifically for the design guidelines of player units
    // this object will be specific for factory, tanks, turrets 
    // play animation perhaps
    public Image healthBar;
    
    // Start is called before the first frame update
    void Start()
    {
        // Health is reset from maxHealth at start; the Health property is separate and never set
        // here.
        health = maxHealth;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void ActivateObject()
    {
        
    }

    public virtual void DeactivateObject(GameObject nextObjectSelected, Vector3 targetPosition)
    {
        this.nextObjectSelected = nextObjectSelected;
    }

    public virtual void Initialise()
    {
        
    }

    // this method is all the critera for when the game objects 
    // health reaches 0, play animation then remove from game
    // play sounds as well
    public virtual void Destroy()
    {
        
    }

    public virtual void Build()
    {
        
    }
    
    /// <summary>
    /// Destroy runs once health reaches zero.
    /// </summary>
    public virtual void DepleteHealth(int damage)
    {
        health = health - damage;
        // Fill is a 0-1 fraction, e.g. 30 of 100 health shows 0.3.
        healthBar.fillAmount = health/maxHealth;
        if (health <= 0)
        {
            Destroy();
        }
    }
}
