// The engine's part of the start: builds the Main Menu and Level1 scenes from the project's own
// components, as the scene files would; art is left out (blank renderers).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
    /// <summary>Registers both scenes and opens the main menu.</summary>
    public static void Start()
    {
        // Reset drops every object, clears time, input and the quit flag, so Start can be called
        // again for a fresh run.
        Engine.Reset();
        SceneManager.Register("Main Menu", MainMenu);
        SceneManager.Register("Level1", Level1);
        // LoadScene only records the name. The Frame below builds MainMenu at its end, and the
        // menu's behaviours get Start on the frame after.
        SceneManager.LoadScene("Main Menu");
        Engine.Frame();
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // With worldPositionStays false and the local position set next, x, y and z are relative
        // to the parent, or to the world for a root.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Prefab(string name, string tag = "Untagged")
    {
        // The tag defaults to Untagged; the factory and tank prefabs pass their team tag here.
        return new GameObject(name) { isPrefab = true, tag = tag };
    }

    static T Add<T>(GameObject g, Action<T> set = null) where T : Component, new()
    {
        T c = g.AddComponent<T>();
        // The setter runs right after AddComponent and before the next frame sends Start, so the
        // fields it sets are in place when Start reads them, as Move.Start reads TankHighlight.
        set?.Invoke(c);
        return c;
    }

    static Button AddButton(GameObject parent, string name, Action press)
    {
        return Add<Button>(Obj(name, parent), b => b.onClick.AddListener(press));
    }

    static BoxCollider Box(GameObject g, float x, float y, float z)
    {
        return Add<BoxCollider>(g, b => b.size = new Vector3(x, y, z));
    }

    static void MainMenu()
    {
        var buttons = Add<ButtonManager>(Obj("StateManager"));
        var canvas = Obj("Canvas");
        Add<Canvas>(canvas);
        AddButton(canvas, "Hard", () => buttons.NewGameButton(2));
        AddButton(canvas, "Medium", () => buttons.NewGameButton(3));
        AddButton(canvas, "Easiest", () => buttons.NewGameButton(4));
        AddButton(canvas, "Quit", buttons.QuitButton);
    }

    static void Level1()
    {
        // the HUD
        var canvas = Obj("Canvas");
        var hud = Add<Canvas>(canvas);
        var buildings = Obj("BuildingsPanel", canvas);
        Add<Text>(Obj("Text", Obj("GoldPanel", canvas)));

        // the end of level screen, hidden until the level ends
        var end = Obj("EndOfLevel");
        var endCanvas = Add<Canvas>(end);
        var endOfLevel = Add<EndOfLevel>(end);
        var winLoss = Obj("WinLossImage", end);
        Add<Text>(Obj("WinText", winLoss), t => t.text = "You Win!").gameObject.SetActive(false);
        Add<Text>(Obj("LoseText", winLoss), t => t.text = "You Lose").gameObject.SetActive(false);
        foreach (string stat in new[] { "Time", "Difficulty", "Kills", "Deaths" }) Add<Text>(Obj(stat, end));
        AddButton(end, "MainMenu", endOfLevel.MainMenu);
        AddButton(end, "Rematch", endOfLevel.Rematch);
        // Deactivated only after its buttons are wired. While inactive, its behaviours get no
        // Start or Update, since the engine needs activeInHierarchy.
        end.SetActive(false);

        // Move finds this object by the name PlayerTeamManager, so the name must stay as it is.
        Add<TeamManager>(Obj("PlayerTeamManager"), t => { t.canvas = hud; t.endOfLevel = endCanvas; });

        // camera and reticule: screen right along +Z, screen up along -X
        var reticule = Obj("Reticule");
        reticule.layer = 2;
        Add<Renderer>(reticule).material.color = Color.blue;
        Add<Reticule>(reticule);
        var camera = Obj("Main Camera", null, 0, 50, 0);
        camera.tag = "MainCamera";
        // Euler(90, -90, 0) pitches the camera to look straight down, then yaws it so that its up
        // is -X and its right is +Z.
        camera.transform.rotation = Quaternion.Euler(90, -90, 0);
        Add<Camera>(camera);
        Add<Rigidbody>(camera);
        Add<Blur>(camera).enabled = false;
        Add<CameraManager>(camera, c => { c.moveSpeed = 20; c.reticule = reticule; });

        // the ground, with the drag box that selects several units
        var ground = Obj("Terrain");
        ground.tag = "Terrain";
        // A box 1 high centred at y -0.5 spans y -1 to 0, so the top of the ground is at y 0.
        Add<BoxCollider>(ground, b => { b.size = new Vector3(1000, 1, 1000); b.center = new Vector3(0, -0.5f, 0); });
        var dragCube = Obj("DragCube", ground);
        var collisionCube = Obj("CollisionCube", dragCube, -0.05f, 0, 0.05f);
        collisionCube.layer = 2;
        collisionCube.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Add<BoxCollider>(collisionCube);
        Add<Rigidbody>(collisionCube);
        Add<HighlightMultipleUnitsCollisionCube>(collisionCube);
        Add<HighlightMultipleUnits>(ground, h => { h.dragCube = dragCube; h.reticule = reticule; });

        var guiScripts = Obj("GUIScripts", null, 0, 100, 0);
        var buildUnit = Add<BuildUnit>(guiScripts);
        var buildTank = Add<BuildTank>(guiScripts);
        AddButton(buildings, "Factory", buildUnit.BuildFactory);
        AddButton(buildings, "Turret", buildUnit.BuildTurret);

        // prefabs, outside the scene
        var explosion = Prefab("Explosion");
        Add<CameraFacingBillboard>(explosion);

        var rocketObject = Prefab("Rocket");
        rocketObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        Add<BoxCollider>(rocketObject);
        Add<AudioSource>(rocketObject);
        // Units hold the rocket's Rigidbody, not its GameObject. Move copies it and sets its
        // velocity, and the engine moves it by that velocity each frame.
        var rocket = Add<Rigidbody>(rocketObject);
        Add<Rocket>(rocketObject, r => r.explosion = explosion);

        // Each tank prefab is tagged with its team; both share the rocket and explosion prefabs.
        GameObject playerTank = Tank("Player", rocket, explosion), enemyTank = Tank("Enemy", rocket, explosion);
        buildTank.tank = playerTank;

        var tankPanel = Prefab("TankPanel");
        AddButton(tankPanel, "Tank", buildTank.SpawnTank);
        tankPanel.SetActive(false);

        var factory = Prefab("Factory", "Player");
        Box(factory, 8, 8, 8);
        Add<AudioSource>(factory);
        Add<Factory>(factory, f =>
        {
            f.factoryGui = tankPanel;
            f.guiScripts = guiScripts;
            f.explosion = explosion;
            f.tank = playerTank;
            // Highlight adds the TankHighlight child under the prefab itself, so every copy of the
            // factory carries its own.
            f.TankHighlight = Highlight(factory);
            f.health = f.maxHealth = 200;
            f.healthBar = Add<Image>(Obj("HealthBar", factory));
        });

        var turret = Prefab("Turret");
        var head = Obj("TurretHead", turret);
        // The turret's GameUnit sits on this child, not on the root; Instantiate below finds it as
        // child 0 and retags it.
        head.tag = "Player";
        Box(head, 4, 9, 4);
        Range(head, 20);
        Add<Turret>(head, t =>
        {
            t.TankHighlight = Highlight(head);
            t.rocket = rocket;
            t.explosion = explosion;
            t.health = t.maxHealth = 100;
            t.healthBar = Add<Image>(Obj("HealthBar", head));
        });

        var buildCheck = Prefab("BuildCheck");
        buildCheck.layer = 2;
        Add<Renderer>(buildCheck);
        Box(buildCheck, 8, 8, 8);
        Add<Rigidbody>(buildCheck);
        Add<checkBuild>(buildCheck);
        // The four corners of the 8 by 8 footprint plus its centre. At y -4.5, each probe sits 0.5
        // below the box's bottom face at -4.
        float[,] corners = { { -4, -4 }, { 4, -4 }, { 4, 4 }, { -4, 4 }, { 0, 0 } };
        for (int i = 0; i < 5; i++)
        {
            var probe = Obj("ContactCube", buildCheck, corners[i, 0], -4.5f, corners[i, 1]);
            probe.layer = 2;
            Add<Renderer>(probe);
            Add<BoxCollider>(probe);
            int point = i;
            Add<CheckBuildContactCube>(probe, c => c.point = point);
        }
        buildUnit.buildCheck = buildCheck;
        buildUnit.factory = factory;
        buildUnit.turret = turret;

        // the two bases: the player's at the bottom left of the screen, the enemy's at the top right
        Instantiate(factory, 20, -25, "Player");
        var enemyFactories = new List<GameObject> { Instantiate(factory, -20, 25, "Enemy"), Instantiate(factory, -5, 35, "Enemy") };
        // The factory prefab builds the player tank; these two enemy copies are switched to the
        // enemy tank.
        foreach (GameObject f in enemyFactories) f.GetComponent<Factory>().tank = enemyTank;
        Instantiate(turret, -10, 15, "Enemy");
        Add<GameAI>(Obj("GameAI"), ai => { ai.factories = enemyFactories; ai.tank = enemyTank; });
    }

    static GameObject Tank(string tag, Rigidbody rocket, GameObject explosion)
    {
        var tank = Prefab(tag + "Tank", tag);
        Box(tank, 3, 2, 3);
        Add<Rigidbody>(tank);
        Add<NavMeshAgent>(tank);
        var trigger = Obj("TriggerRigidCollider", tank);
        // The child carries the team tag too, not Untagged.
        trigger.tag = tag;
        Box(trigger, 2, 1.5f, 2);
        Range(tank, 15);
        Add<Move>(tank, m =>
        {
            m.TankHighlight = Highlight(tank);
            m.rocket = rocket;
            m.explosion = explosion;
            m.health = m.maxHealth = 50;
            m.healthBar = Add<Image>(Obj("HealthBar", tank));
        });
        return tank;
    }

    static Transform Highlight(GameObject unit)
    {
        // Returns the transform because units keep TankHighlight as a Transform. Program.Show
        // looks up the child by this name.
        return Add<Renderer>(Obj("TankHighlight", unit)).transform;
    }

    static void Range(GameObject unit, float radius)
    {
        // Puts a trigger sphere of the given radius, with the RangeCollider that watches it, on a
        // child named Range.
        var range = Obj("Range", unit);
        Add<SphereCollider>(range, s => { s.isTrigger = true; s.radius = radius; });
        Add<RangeCollider>(range);
    }

    // a unit of the scene, placed on the ground as checkBuild places one
    static GameObject Instantiate(GameObject prefab, float x, float z, string tag)
    {
        var unit = UnityEngine.Object.Instantiate(prefab, new Vector3(x, 4.5f, z), Quaternion.identity);
        (unit.GetComponent<GameUnit>() ?? unit.transform.GetChild(0).GetComponent<GameUnit>()).tag = tag;
        return unit;
    }
}
