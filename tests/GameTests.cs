// Each test plays the game as the start builds it: the project's classes in its scenes, through typed lines and frames.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins from a fresh Scenes.Start;
    /// parallel runs are off because the engine keeps its objects in static state such as
    /// GameObject.all and Physics.touching.
    /// </summary>
    public GameTests() { Scenes.Start(); }

    /// <summary>
    /// Each line is one command to Program.Do, such as "button Medium", "mouse 150 100", "click" or
    /// "wait 0.1"; the returned text is whatever those commands wrote, which only "show" is read
    /// for here.
    /// </summary>
    static string Play(params string[] lines)
    {
        var output = new StringWriter();
        foreach (string line in lines) Program.Do(line, output);
        return output.ToString();
    }

    static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    static T[] All<T>() where T : Component { return Object.FindObjectsOfType<T>(); }
    static string Text(string name) { return All<Text>().First(t => t.name == name).text; }
    static Button Button(string name) { return All<Button>().First(b => b.name == name); }
    /// <summary>
    /// Reads the number after the "Gold: " prefix of the label named Text; "Gold: 205" gives 205.
    /// </summary>
    static int Gold() { return int.Parse(Text("Text").Substring("Gold: ".Length)); }
    static GameUnit[] Units(string tag) { return All<GameUnit>().Where(u => u.tag == tag).ToArray(); }
    static T Unit<T>(string tag) where T : GameUnit { return Units(tag).OfType<T>().First(); }
    static bool Highlighted(GameUnit unit) { return unit.transform.Find("TankHighlight").GetComponent<Renderer>().enabled; }
    /// <summary>
    /// Turns the viewport point into pixels of the 800 x 600 screen the camera uses, rounded, in
    /// the same "x y" form the mouse lines take; a viewport point of (0.1875, 0.4167) gives "150
    /// 250", so the result can be fed straight back as a mouse position.
    /// </summary>
    static string At(Component c)
    {
        Vector3 view = Camera.main.WorldToViewportPoint(c.transform.position);
        return System.Math.Round(view.x * 800) + " " + System.Math.Round(view.y * 600);
    }

    [Fact]
    public void ADifficultyButtonOpensTheLevelAndQuitEndsTheLoop()
    {
        Play("button Medium");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal(3, Find<ButtonManager>("StateManager").difficulty);
        // Quit is a main menu button, and "button Medium" has already left the menu for Level1, so
        // the start is run again to bring the menu back.
        Scenes.Start();
        Play("button Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void RematchKeepsTheDifficultyAndTheMenuOrEscapeDropsIt()
    {
        Play("button Hard", "wait 0.1");
        GameObject state = GameObject.Find("StateManager");
        // Destroying the player's only starting unit ends the game and brings up the end screen
        // with its Rematch and MainMenu buttons.
        Units("Player")[0].DepleteHealth(1000);
        Play("button Rematch", "wait 0.1");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Same(state, GameObject.Find("StateManager"));
        Assert.Equal("Gold: 205", Text("Text"));
        Play("key escape");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        // Assert.True(x == null) rather than Assert.Null, because only the engine's == counts a
        // destroyed object as null; the reference itself is still set.
        Assert.True(state == null);
        Play("button Easiest", "wait 0.1");
        state = GameObject.Find("StateManager");
        Units("Player")[0].DepleteHealth(1000);
        Play("button MainMenu");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        Assert.True(state == null);
    }

    [Theory]
    [InlineData("Hard", 200)]
    [InlineData("Medium", 700)]
    [InlineData("Easiest", 1400)]
    public void StartingGoldAndTheEndScreenFollowTheDifficulty(string difficulty, int gold)
    {
        Play("button " + difficulty, "wait 0.03");
        // The expected label is the starting gold plus 5: the test expects one income tick to land
        // within the first 0.03 seconds, so Hard shows 205.
        Assert.Equal("Gold: " + (gold + 5), Text("Text"));
        Units("Player")[0].DepleteHealth(1000);
        Assert.Equal("Difficulty: " + difficulty, Text("Difficulty"));
    }

    [Fact]
    public void GoldGrowsEachSecondAndOnlyWhatCanBePaidForCanBePressed()
    {
        Play("button Hard", "wait 0.03");
        Assert.False(Button("Factory").interactable);
        Assert.True(Button("Turret").interactable);
        // After 1.1 more seconds one more tick of 5 is expected on top of the 205, giving 210;
        // DepleteGold(1000) with only 210 is then expected to stop at 0 and not go negative.
        Play("wait 1.1");
        Assert.Equal("Gold: 210", Text("Text"));
        Find<TeamManager>("PlayerTeamManager").DepleteGold(1000);
        Assert.Equal("Gold: 0", Text("Text"));
        Assert.False(Button("Turret").interactable);
        // Clicking the player's factory opens its tank panel, whose Tank button must stay locked
        // while the gold is 0.
        Play("mouse 150 100", "click");
        Assert.False(Button("Tank").interactable);
    }

    [Fact]
    public void ABuildingIsPlacedOnlyWhereAllProbesTouchTheGroundAndNothingOverlaps()
    {
        Play("button Easiest", "button Factory", "mouse 150 250", "click");
        GameObject preview = GameObject.Find("BuildCheck(Clone)");
        Assert.Equal("150 250", At(preview.transform));
        Assert.Single(Units("Player"));
        // The preview must follow the mouse, but a click over the first factory at 150 100, or one
        // given before any frame has run, must place nothing.
        Play("mouse 210 100", "wait 0.2", "click");
        Assert.Single(Units("Player"));
        int gold = Gold();
        Play("mouse 150 250", "wait 0.1", "click", "wait 0.03");
        Assert.Equal(2, Units("Player").Length);
        // The factory costs 500; the range allows for one 5 gold tick that may land during the
        // waits between reading gold and reading it again.
        Assert.InRange(gold - Gold(), 495, 500);
        Assert.True(preview == null);
        // The rock has no Rigidbody, so it blocks placement only through the overlap check, not
        // through collision messages; the Gui panel tests that the preview is refused while over
        // the interface.
        Box("Rock", 20, 4.5f, -13, "Untagged");
        Play("button Factory", "mouse 220 100", "wait 0.1", "mouse 205 100", "wait 0.1", "click");
        Assert.Equal(2, Units("Player").Length);
        Box("Panel", 0, 10, -30, "Gui");
        Play("mouse 150 400", "wait 0.1", "mouse 100 300", "click");
        Assert.Equal(2, Units("Player").Length);
    }

    static void Box(string name, float x, float y, float z, string tag)
    {
        var box = new GameObject(name) { tag = tag };
        // A 4 x 8 x 4 box with its centre at the given point, so the rock centred at y 4.5 reaches
        // from 0.5 to 8.5.
        box.AddComponent<BoxCollider>().size = new Vector3(4, 8, 4);
        box.transform.position = new Vector3(x, y, z);
    }

    [Fact]
    public void AFactoryShowsItsPanelWhenClickedAndSellsTanks()
    {
        Play("button Easiest", "mouse 150 100", "click");
        Factory factory = Unit<Factory>("Player");
        GameObject panel = GameObject.Find("TankPanel(Clone)");
        Assert.True(Highlighted(factory));
        int gold = Gold();
        Play("button Tank");
        // A tank costs 250; as with the factory, the range allows for one income tick between the
        // two readings.
        Assert.InRange(gold - Gold(), 245, 250);
        Assert.Equal(factory.transform.position, Unit<Move>("Player").transform.position);
        // Sending the factory a Gui-tagged object must leave its panel open, while a click on open
        // ground at 400 300 closes it and removes the highlight.
        factory.DeactivateObject(new GameObject("Panel") { tag = "Gui" }, Vector3.zero);
        Assert.True(panel.activeSelf);
        Play("mouse 400 300", "click");
        Assert.False(panel.activeSelf);
        Assert.False(Highlighted(factory));
    }

    [Fact]
    public void ASelectedTankDrivesToAClickedPointAndFiresAtAClickedEnemy()
    {
        Play("button Easiest", "mouse 150 100", "click", "button Tank");
        Move tank = Unit<Move>("Player");
        // Pressing at 100 50 and releasing at 200 150 drags a box around the factory's spot at 150
        // 100, which selects the new tank; the click at 300 150 then sends it there.
        Play("mouse 100 50", "down", "mouse 200 150", "wait 0.2", "up", "mouse 300 150", "click", "wait 2");
        Assert.Equal("300 150", At(tank));
        Turret enemy = Unit<Turret>("Enemy");
        // The first click lands where the tank now stands; the click at 550 400 is on an enemy
        // turret, which the tank must take as its target and damage within four seconds.
        Play("click", "mouse 550 400", "click", "wait 4");
        Assert.Equal(enemy.gameObject, tank.target);
        Assert.True(enemy.health < 100);
    }

    [Fact]
    public void ATurretFiresAtAnEnemyInRangeAndAtTheEnemyItIsSentAt()
    {
        Play("button Easiest", "button Turret", "mouse 300 450", "wait 0.2", "click", "wait 0.1");
        Turret turret = Unit<Turret>("Player");
        Move first = Unit<Move>("Enemy");
        Vector3 spawn = first.transform.position;
        first.MoveAndAttack(turret.transform.position);
        Play("wait 4");
        Assert.Equal(first.gameObject, turret.target);
        // The turret must be facing its target within 10 degrees, measured between its forward and
        // the direction to the tank.
        Assert.True(Vector3.Angle(turret.transform.forward, first.transform.position - turret.transform.position) < 10);
        Assert.True(first.health < 50);
        // The second tank comes from whichever enemy factory did not spawn the first, so the two
        // approach from different places.
        GameObject other = GameObject.Find("GameAI").GetComponent<GameAI>().factories.First(f => !f.transform.position.Equals(spawn));
        GameObject second = other.GetComponent<Factory>().CreateUnit();
        Play("wait 0.1");
        second.GetComponent<Move>().MoveAndAttack(turret.transform.position);
        Play("wait 3", "mouse 300 450", "click");
        // Clicking the turret at 300 450 selects it, and clicking on the second tank's current
        // screen position, found with At, must make that tank the turret's target.
        Play("mouse " + At(second.transform), "click", "wait 2");
        Assert.Equal(second, turret.target);
        Assert.True(second.GetComponent<Move>().health < 50);
    }

    [Fact]
    public void ARocketTakesItsDamageOffAUnitThatIsDestroyedAtZero()
    {
        Play("button Hard", "wait 0.1");
        Factory factory = Unit<Factory>("Player");
        // The enemy turret's rocket prefab is dropped from 10 units above the factory at 50 units
        // a second, so it reaches the factory in about 0.2 seconds; one hit is expected to take 5
        // of the factory's 200 health, leaving a bar filled to 0.975.
        Rigidbody rocket = Object.Instantiate(Unit<Turret>("Enemy").rocket, factory.transform.position + Vector3.up * 10, Quaternion.identity);
        rocket.velocity = Vector3.up * -50;
        Play("wait 0.2");
        Assert.Equal(195, factory.health);
        Assert.Equal(195f / 200, factory.healthBar.fillAmount);
        factory.DepleteHealth(195);
        Play("wait 2.1");
        Assert.True(factory == null);
        Assert.True(GameObject.Find("LoseText") != null);
    }

    [Fact]
    public void TheLastEnemyGoneShowsTheWinScreenWithTheStats()
    {
        Play("button Medium");
        // Switching the AI off stops new enemies, so the win comes only from the loop below; 125
        // seconds is expected to show as "Time 2:5", minutes then seconds with no padding.
        GameObject.Find("GameAI").SetActive(false);
        Play("wait 125.1");
        foreach (GameUnit enemy in Units("Enemy")) enemy.DepleteHealth(1000);
        Assert.True(GameObject.Find("WinText") != null);
        Assert.True(Camera.main.GetComponent<Blur>().enabled);
        Assert.Equal("Time 2:5", Text("Time"));
        Assert.Equal("Units Destroyed: 3", Text("Kills"));
        Assert.Equal("Units Lost: 0", Text("Deaths"));
    }

    [Fact]
    public void TheEnemySpawnsTanksAtItsFactoriesAndSendsThemAtThePlayer()
    {
        Play("button Hard", "wait 0.1");
        GameAI ai = GameObject.Find("GameAI").GetComponent<GameAI>();
        Move tank = Unit<Move>("Enemy");
        Assert.Contains(ai.factories, f => f.transform.position.Equals(tank.transform.position));
        Vector3 target = Unit<Factory>("Player").transform.position;
        float distance = Vector3.Distance(tank.transform.position, target);
        Play("wait 5");
        // At most 17.5 units can be covered in five seconds at the agent's default 3.5 speed; the
        // test only asks that the tank close at least 5.
        Assert.True(Vector3.Distance(tank.transform.position, target) < distance - 5);
        foreach (GameObject factory in ai.factories) factory.GetComponent<Factory>().DepleteHealth(1000);
        Play("wait 5.1");
        Assert.Single(ai.factories);
        Assert.Single(All<Move>());
    }

    [Fact]
    public void TheReticuleFollowsTheMouseAndAClickOrADragBoxSelects()
    {
        Play("button Easiest", "button Turret", "mouse 300 100", "wait 0.2", "click", "mouse 550 400", "wait 0.1");
        // "show" prints the reticule's screen position and its colour, which is expected to be red
        // over the enemy turret at 550 400 and blue over open ground.
        Assert.Contains("reticule at 550 400 red", Play("show") + "\n");
        Play("mouse 400 300", "wait 0.1");
        Assert.Contains("reticule at 400 300 blue", Play("show") + "\n");
        Factory factory = Unit<Factory>("Player");
        Turret turret = Unit<Turret>("Player");
        Play("mouse 150 100", "click");
        Assert.True(Highlighted(factory));
        Play("mouse 300 100", "click");
        Assert.False(Highlighted(factory));
        Assert.True(Highlighted(turret));
        Play("mouse 150 100", "click", "button Tank", "button Tank", "mouse 100 50", "down", "mouse 200 150", "wait 0.2", "up");
        Assert.Equal(2, All<Move>().Count(m => m.tag == "Player" && Highlighted(m)));
    }

    [Fact]
    public void TheCameraPansAtTheScreenEdgeAndLooksFollowTheMouse()
    {
        Play("button Easiest", "mouse 400 599", "wait 0.5");
        Assert.True(Camera.main.transform.position.x < -5);
        Transform head = new GameObject("Head").AddComponent<MouseLook>().transform;
        Play("mouse 410 599", "wait 0.03");
        // The new MouseLook object is expected to turn to a yaw of 150 after a single frame of
        // mouse input, checked to one decimal place.
        Assert.Equal(150, head.localEulerAngles.y, 1);
        Transform explosion = Object.Instantiate(Unit<Turret>("Enemy").explosion, Vector3.zero, Quaternion.identity).transform;
        Play("wait 0.03");
        // The explosion, spawned from the enemy turret's prefab, must turn to face the same way as
        // the camera within a frame.
        Assert.True(Vector3.Angle(explosion.forward, Camera.main.transform.forward) < 1);
    }

    [Fact]
    public void UnitsOfTheSameSideAreNotTargetedAndATargetOutOfRangeIsFreed()
    {
        Play("button Easiest", "wait 0.1");
        Turret turret = Unit<Turret>("Enemy");
        Move tank = Unit<Move>("Enemy");
        GameUnit factory = Units("Player")[0];
        turret.ObjectInRange(tank.gameObject);
        tank.ObjectInRange(turret.gameObject);
        Play("wait 0.1");
        // Same-side objects handed to ObjectInRange must never become targets, so these references
        // stay truly null.
        Assert.Null(turret.target);
        Assert.Null(tank.target);
        tank.ObjectInRange(factory.gameObject);
        Play("wait 0.1");
        Assert.Equal(factory.gameObject, tank.target);
        tank.ObjectOutOfRange(factory.gameObject);
        Play("wait 0.1");
        Assert.True(tank.target == null);
        var other = new GameObject("Other") { tag = "Player" };
        turret.ObjectInRange(factory.gameObject);
        turret.ObjectInRange(other);
        Play("wait 0.1");
        turret.ObjectOutOfRange(factory.gameObject);
        Play("wait 0.1");
        // With two player objects in range, losing the first must move the turret onto the second
        // rather than leaving it without a target.
        Assert.Equal(other, turret.target);
    }
}
