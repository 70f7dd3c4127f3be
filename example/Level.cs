using System.Linq;
using UnityEngine;

/// <summary>
/// Builds a scene's objects in code, named and tagged as the scripts expect, in place of the scene
/// files: Menu (no scripts of its own), World (the world-select screen) and Play (a level).
/// Textures and clips are blank placeholders named after the field that holds them.
/// </summary>
public class Level
{
    public const int Menu = 0, World = 1, Play = 2;

    /// <summary>The scene built last; Application.onLoadLevel points here.</summary>
    public static Level current;

    public GameObject hero;
    public PlayerController player;
    public PlayerManager manager;
    public CharacterController controller;
    public GameObject buttonRight, buttonLeft, buttonJump, buttonShot, shell;
    public Collider foot, brick, mushRoom, enemy, house;

    public static void Build(int index)
    {
        current = new Level();
        new GameObject("EasyTouch").AddComponent<EasyTouch>();
        if (index == World)
            new GameObject("World").AddComponent<WorldScript>();
        if (index == Play)
            current.BuildPlay();
    }

    private void BuildPlay()
    {
        hero = new GameObject("Player") { tag = "Player" };
        hero.transform.localScale = new Vector3(0.5f, 1.0f, 1.0f);
        controller = hero.AddComponent<CharacterController>();
        controller.isGrounded = true;
        hero.AddComponent<AudioSource>();
        hero.AddComponent<Renderer>().material = new Material();
        manager = hero.AddComponent<PlayerManager>();
        player = hero.AddComponent<PlayerController>();
        player.statePlayer = PlayerController.StatePlayer.SmallPlayer;
        player.posShot = Thing("PosShot", "Untagged", new Vector3(2, 0, 0), hero).transform;
        foot = Thing("Foot", "Foot", new Vector3(0, -1, 0), hero);
        Thing("Body", "Body", new Vector3(0, 0, 0), hero);
        player.runTex = new[] { Tex("runTex0"), Tex("runTex1"), Tex("runTex2") };
        player.runTexMushroom = new[] { Tex("runTexMushroom0"), Tex("runTexMushroom1"), Tex("runTexMushroom2") };
        (player.jumpTex, player.jumpTexMushroom, player.idleTex) = (Tex("jumpTex"), Tex("jumpTexMushroom"), Tex("idleTex"));
        (player.idleTexMushroom, player.dieTex) = (Tex("idleTexMushroom"), Tex("dieTex"));
        (player.jumpClip, player.powerUp, player.powerDown) = (Clip("jumpClip"), Clip("powerUp"), Clip("powerDown"));
        (player.shoot, player.audioDead) = (Clip("shoot"), Clip("audioDead"));
        player.smokeParticle = new GameObject("Smoke");
        player.bullet = new GameObject("Bullet");
        player.bullet.AddComponent<Rigidbody>();
        player.bullet.AddComponent<BulletScript>();
        player.complete = Screen("Complete", 2);
        player.star1 = Screen("Star1", 1);
        player.star2 = Screen("Star2", 2);
        player.star3 = Screen("Star3", 3);
        buttonRight = new GameObject("ButtonRight");
        buttonLeft = new GameObject("ButtonLeft");
        buttonJump = new GameObject("ButtonJump");
        buttonShot = new GameObject("ButtonShot");
        shell = Thing("Shell", "Enemy", new Vector3(10, 0, 0), null).gameObject;
        shell.AddComponent<Rigidbody>();
        shell.AddComponent<ShellScript>();
        brick = Thing("Brick", "Brick", new Vector3(20, 0, 0), null);
        mushRoom = Thing("MushRoom", "MushRoom", new Vector3(30, 0, 0), null);
        enemy = Thing("Enemy", "Enemy", new Vector3(40, 0, 0), null);
        house = Thing("House", "House", new Vector3(100, 0, 0), null);
    }

    private static Texture2D Tex(string name) => new Texture2D { name = name };

    private static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>An object with a box collider, tagged, placed under parent where one is given.</summary>
    private static Collider Thing(string name, string tag, Vector3 position, GameObject parent)
    {
        var thing = new GameObject(name) { tag = tag };
        thing.transform.parent = parent?.transform;
        thing.transform.localPosition = position;
        return thing.AddComponent<BoxCollider>();
    }

    /// <summary>A screen object whose children are hidden until a script shows them.</summary>
    private static GameObject Screen(string name, int children)
    {
        var screen = new GameObject(name);
        for (int i = 0; i < children; i++)
        {
            var child = new GameObject(name + "Part" + i);
            child.transform.parent = screen.transform;
            child.SetActive(false);
        }
        return screen;
    }

    /// <summary>Whether a script has shown the screen's children.</summary>
    public static bool Shown(GameObject screen) => screen.transform.Cast<Transform>().All(child => child.gameObject.activeSelf);
}
