/*
 * Holds the chosen difficulty and survives scene loads, so after Level1 loads GameAI can read it
 * from the object named StateManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour
{
    public int difficulty;
    public static GameObject Instance;

    private void Awake()
    {
        // Without this the difficulty would be lost when Level1 replaces the menu scene.
        DontDestroyOnLoad(gameObject);
    }

    public void NewGameButton(int difficulty)
    {
        this.difficulty = difficulty;
        SceneManager.LoadScene("Level1");
    }

    public void QuitButton()
    {
        Application.Quit();
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("Main Menu");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
