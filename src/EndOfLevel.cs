using UnityEngine;
using UnityEngine.SceneManagement;

public class EndOfLevel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void MainMenu()
    {
        // The persistent state object is destroyed so the menu scene can create a fresh one with a
        // new difficulty.
        Destroy(GameObject.Find("StateManager"));
        SceneManager.LoadScene("Main Menu");
    }

    public void Rematch()
    {
        // The StateManager is kept, so a rematch reuses the same difficulty.
        SceneManager.LoadScene("Level1");
    }
}
