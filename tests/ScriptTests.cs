/*
 * Runs the game's scripts on scenes that Level builds and checks each behaviour by its visible
 * results: positions, textures, clips, saved PlayerPrefs, object counts and ad counts. The tests
 * drive the scripts only through EasyTouch fingers, SendMessage triggers, Input settings and
 * Program.Frames. Engine, PlayerPrefs, Input and the touch table keep their state in statics, so
 * the assembly turns off parallel tests and each test's constructor resets that state before
 * loading Play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnimationOrTween;
using UnityEngine;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game's scripts do, on scenes built by the example's builder, then
/// the rules those rest on. The stand-ins keep their state in statics, so each test starts from
/// clean PlayerPrefs and input and a newly loaded level.
/// </summary>
public class ScriptTests
{
    private Level level;

    /// <summary>
    /// Order matters: PlayerPrefs are cleared before Load, because the loaded scripts read them
    /// during that first frame.
    /// </summary>
    public ScriptTests()
    {
        PlayerPrefs.DeleteAll();
        Input.keys.Clear();
        Input.axes.Clear();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.onLoadLevel = Level.Build;
        Load(Level.Play);
    }

    private PlayerController player => level.player;

    private PlayerManager manager => level.manager;

    private Transform hero => level.hero.transform;

    private Texture2D texture => level.hero.renderer.material.mainTexture;

    /// <summary>
    /// Builds the scene and runs one frame, so each script's Start has run before a test acts.
    /// </summary>
    private void Load(int index)
    {
        Application.LoadLevel(index);
        level = Level.current;
        Frames(1);
    }

    /// <summary>
    /// Delivers a trigger to each behaviour on the hero; no frame runs, so its effect can be
    /// checked right away.
    /// </summary>
    private void Hit(Collider col)
    {
        level.hero.SendMessage("OnTriggerEnter", col);
    }

    /// <summary>
    /// Returns the texture while the finger is still down; lifting it switches the hero back to an
    /// idle texture, as Run_LeftAndRight checks.
    /// </summary>
    private Texture2D RunFrame()
    {
        EasyTouch.Touch(0, level.buttonRight);
        Frames(4);
        var shown = texture;
        EasyTouch.Lift(0);
        return shown;
    }

    private bool[] StarsShown()
    {
        return new[] { player.star1, player.star2, player.star3 }.Select(Level.Shown).ToArray();
    }

    /// <summary>
    /// Left gives moveDirection.x -0.4 and flips the scale from 0.5 to -0.5. Sixteen frames to the
    /// right move 16 × 0.4 = 6.4, and the textures go idle, then run 0, 1, 2 and back to 0.
    /// </summary>
    [Fact]
    public void Run_LeftAndRight()
    {
        EasyTouch.Touch(0, level.buttonLeft);
        Frames(1);
        Assert.Equal(-0.4f, player.moveDirection.x);
        Assert.Equal(-0.5f, hero.localScale.x);
        EasyTouch.Lift(0);
        hero.position = new Vector3(0, 0, 0);
        EasyTouch.Touch(0, level.buttonRight);
        var seen = new List<Texture2D> { texture };
        for (int i = 0; i < 16; i++)
        {
            Frames(1);
            if (texture != seen.Last())
                seen.Add(texture);
        }
        Assert.Equal(6.4f, hero.position.x, 3);
        Assert.Equal(0.5f, hero.localScale.x);
        Assert.Equal(new[] { player.idleTex, player.runTex[0], player.runTex[1], player.runTex[2], player.runTex[0] }, seen);
        EasyTouch.Lift(0);
        Assert.Equal(0f, player.moveDirection.x);
        Assert.Same(player.idleTex, texture);
    }

    /// <summary>
    /// The jump sets y to 1.4, and one airborne frame lowers it to 1.35. A hit above drops it to
    /// 0.3. A second finger on Jump while airborne leaves it unchanged.
    /// </summary>
    [Fact]
    public void Jump_FromTheGroundOnly()
    {
        EasyTouch.Touch(0, level.buttonJump);
        Assert.Same(player.jumpClip, level.hero.audio.clip);
        Assert.Equal("Smoke(Clone)", Engine.objects.Last().name);
        Assert.Equal(-3f, Engine.objects.Last().transform.position.y);
        Assert.Equal(1.4f, player.moveDirection.y);
        Assert.Same(player.jumpTex, texture);
        level.controller.isGrounded = false;
        Frames(1);
        Assert.Equal(1.35f, player.moveDirection.y, 3);
        level.controller.collisionFlags = CollisionFlags.Above;
        Frames(1);
        Assert.Equal(0.3f, player.moveDirection.y, 3);
        EasyTouch.Touch(1, level.buttonJump);
        Assert.Equal(0.3f, player.moveDirection.y, 3);
    }

    /// <summary>
    /// While the hero is small, no object is added. The posShot child sits at local x 2 under a
    /// hero scaled 0.5, so the bullet appears at world x 1 with speed 20.
    /// </summary>
    [Fact]
    public void Shoot_BigFormOnly()
    {
        int count = Engine.objects.Count;
        EasyTouch.Touch(0, level.buttonShot);
        Assert.Equal(count, Engine.objects.Count);
        player.statePlayer = PlayerController.StatePlayer.LargePlayer;
        EasyTouch.Touch(1, level.buttonShot);
        var bullet = Engine.objects.Last();
        Assert.Same(player.shoot, level.hero.audio.clip);
        Assert.Equal(player.posShot.position, bullet.transform.position);
        Assert.Equal(20f, bullet.rigidbody.velocity.x);
        Assert.Equal(20f, bullet.GetComponent<BulletScript>().velocityX);
    }

    /// <summary>
    /// The mushroom trigger grows the small hero, so the next run frame after that hit is a
    /// mushroom texture.
    /// </summary>
    [Fact]
    public void ChangeForm_GrowsAndShrinks()
    {
        player.statePlayer = PlayerController.StatePlayer.LargePlayer;
        player.isChange = true;
        Frames(1);
        Assert.Same(player.powerUp, level.hero.audio.clip);
        Assert.False(player.isChange);
        Assert.Same(player.idleTexMushroom, texture);
        Assert.Same(player.runTexMushroom[0], RunFrame());
        player.statePlayer = PlayerController.StatePlayer.SmallPlayer;
        player.isChange = true;
        Frames(1);
        Assert.Same(player.runTex[0], RunFrame());
        Hit(level.mushRoom);
        Assert.Same(player.runTexMushroom[1], RunFrame());
    }

    /// <summary>
    /// After a death the hero bounces to y 1.4, moves to layer 10 and hides every child. A held
    /// Right button then gives no horizontal motion.
    /// </summary>
    [Fact]
    public void Enemy_KillsTheSmallHero()
    {
        Hit(level.enemy);
        Assert.True(player.isDead);
        Assert.Equal(1.4f, player.moveDirection.y);
        Assert.Equal(10, level.hero.layer);
        Assert.Same(player.audioDead, level.hero.audio.clip);
        Assert.All(hero.Cast<Transform>(), child => Assert.False(child.gameObject.activeSelf));
        EasyTouch.Touch(0, level.buttonRight);
        Frames(5);
        Assert.Equal(0f, player.moveDirection.x);
    }

    /// <summary>
    /// The hit shrinks the big hero. After its four run frames and 90 more, a second hit leaves it
    /// alive; ten frames after that, a hit kills it.
    /// </summary>
    [Fact]
    public void Enemy_ShrinksTheBigHeroThenIsIgnoredForOneSecond()
    {
        player.statePlayer = PlayerController.StatePlayer.LargePlayer;
        player.isChange = true;
        Frames(1);
        Hit(level.enemy);
        Assert.Same(player.powerDown, level.hero.audio.clip);
        Assert.Equal(PlayerController.StatePlayer.SmallPlayer, player.statePlayer);
        Assert.Equal(1.4f, player.moveDirection.y);
        Assert.Same(player.runTex[0], RunFrame());
        Frames(90);
        Hit(level.enemy);
        Assert.False(player.isDead);
        Frames(10);
        Hit(level.enemy);
        Assert.True(player.isDead);
    }

    /// <summary>
    /// The level reload comes after 191 frames and no later than 211. Life drops from 3 to 2, while
    /// Coin stays at 7.
    /// </summary>
    [Fact]
    public void Death_FallThenRespawnWithALifeLess()
    {
        PlayerPrefs.SetInt("Life", 3);
        PlayerPrefs.SetInt("Coin", 7);
        Load(Level.Play);
        var dead = level;
        Hit(level.enemy);
        Frames(1);
        Assert.Same(player.dieTex, texture);
        Assert.Equal(1.4f, hero.position.y, 3);
        Frames(190);
        Assert.Same(dead, Level.current);
        Frames(20);
        Assert.NotSame(dead, Level.current);
        Assert.Equal(Level.Play, Application.loadedLevel);
        Assert.Equal(new[] { 2, 7, 299 }, new[] { "Life", "Coin", "TimeLife" }.Select(PlayerPrefs.GetInt));
        Assert.Equal(2, Level.current.manager.life);
    }

    [Fact]
    public void Death_BelowTheWorld()
    {
        hero.position = new Vector3(0, -31, 0);
        Frames(1);
        Assert.True(player.isDead);
    }

    /// <summary>
    /// With Level 3 saved, finishing unlocks key "4". The time 250.7 is saved as 250 and shows only
    /// the third star. Afterwards jump, run and the timer all stay still.
    /// </summary>
    [Fact]
    public void House_CompletesTheLevel()
    {
        PlayerPrefs.SetInt("Level", 3);
        manager.life = 2;
        manager.coin = 5;
        manager.timeInGame = 250.7f;
        Hit(level.house);
        Frames(1);
        Assert.True(Level.Shown(player.complete));
        Assert.Equal(new[] { false, false, true }, StarsShown());
        Assert.Equal(new[] { 2, 5, 250, 1 }, new[] { "Life", "Coin", "TimeLife", "4" }.Select(PlayerPrefs.GetInt));
        int count = Engine.objects.Count;
        EasyTouch.Touch(0, level.buttonJump);
        Assert.False(level.hero.audio.isPlaying);
        Assert.Equal(count, Engine.objects.Count);
        EasyTouch.Touch(1, level.buttonRight);
        Frames(5);
        Assert.Equal(0f, hero.position.x);
        Assert.Equal(250.7f, manager.timeInGame);
    }

    /// <summary>
    /// A time of 200 shows only the second star, and 150 only the first.
    /// </summary>
    [Theory]
    [InlineData(200f, 2)]
    [InlineData(150f, 1)]
    public void House_StarsByTimeLeft(float timeLeft, int stars)
    {
        manager.timeInGame = timeLeft;
        Hit(level.house);
        Frames(1);
        Assert.Equal(new[] { stars == 1, stars == 2, false }, StarsShown());
    }

    /// <summary>
    /// A hundred frames cost 3 seconds of game time, 0.03 each, and move the hero 100 × 0.1 = 10.
    /// Paused, neither the time, the position nor a held button's effect changes.
    /// </summary>
    [Fact]
    public void Timer_CountsDownUnlessPaused()
    {
        manager.timeInGame = 300;
        player.moveDirection = new Vector3(0.1f, 0, 0);
        Frames(100);
        Assert.Equal(297f, manager.timeInGame, 2);
        Assert.Equal(10f, hero.position.x, 2);
        player.isPause = true;
        EasyTouch.Touch(0, level.buttonRight);
        Frames(100);
        Assert.Equal(0.1f, player.moveDirection.x);
        Assert.Equal(297f, manager.timeInGame, 2);
        Assert.Equal(10f, hero.position.x, 2);
    }

    /// <summary>
    /// The timer starts at 300 rather than the saved TimeLife, and Load's one frame leaves 299.97.
    /// A hundred coins become one extra life.
    /// </summary>
    [Fact]
    public void SavedProgress_IsReadBack()
    {
        PlayerPrefs.SetInt("Life", 2);
        PlayerPrefs.SetInt("Coin", 7);
        PlayerPrefs.SetInt("TimeLife", 100);
        Load(Level.Play);
        Assert.Equal(2, manager.life);
        Assert.Equal(7, manager.coin);
        Assert.Equal(299.97f, manager.timeInGame, 2);
        manager.coin = 100;
        Frames(1);
        Assert.Equal(0, manager.coin);
        Assert.Equal(3, manager.life);
    }

    /// <summary>
    /// A checkpoint at x 5 is used only when CheckLevel equals Level. A life of -1 resets the lives
    /// to 5 and clears isCheckPoint.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 5f)]
    [InlineData(0, 2, 0f)]
    [InlineData(-1, 1, 0f)]
    public void SavedProgress_CheckpointOnItsOwnLevelUnlessGameOver(int life, int checkLevel, float x)
    {
        PlayerPrefs.SetInt("Life", life);
        PlayerPrefs.SetInt("isCheckPoint", 1);
        PlayerPrefs.SetInt("CheckLevel", checkLevel);
        PlayerPrefs.SetInt("Level", 1);
        PlayerPrefs.SetFloat("setX", 5);
        Load(Level.Play);
        Assert.Equal(x, hero.position.x);
        Assert.Equal(life < 0 ? 5 : life, manager.life);
        Assert.Equal(life < 0 ? 0 : 1, PlayerPrefs.GetInt("isCheckPoint"));
    }

    /// <summary>
    /// The coroutine's first step runs inside StartCoroutine, so the flip and the jump texture show
    /// before any frame runs.
    /// </summary>
    [Fact]
    public void ControlAnimation_FollowsTheHorizontalAxis()
    {
        Input.axes["Horizontal"] = -1;
        player.StartCoroutine(player.ControlAnimation());
        Assert.Equal(-0.5f, hero.localScale.x);
        Frames(3);
        Assert.Same(player.runTex[0], texture);
        level.controller.isGrounded = false;
        player.StartCoroutine(player.ControlAnimation());
        Assert.Same(player.jumpTex, texture);
    }

    [Fact]
    public void AddForceJump_Bounces()
    {
        player.AddForceJump();
        Assert.Equal(1.0f, player.moveDirection.y);
    }

    /// <summary>
    /// The House leaves the shell still, but the hero's Foot, which sits left of the shell, kicks
    /// it to (1000, 2000). Two half-second frames turn it by 1 radian about z. It remains after 2.5
    /// s and is gone by 3.1 s.
    /// </summary>
    [Fact]
    public void Shell_KickedFliesSpinsAndGoes()
    {
        var shell = level.shell;
        shell.SendMessage("OnTriggerEnter", level.house);
        Assert.Equal(default(Vector3), shell.rigidbody.velocity);
        shell.SendMessage("OnTriggerEnter", level.foot);
        Assert.Equal(new Vector3(1000, 2000, 0), shell.rigidbody.velocity);
        Assert.False(shell.GetComponent<BoxCollider>().enabled);
        Frames(2, 0.5f);
        Assert.Equal(1.0, 2 * Math.Atan2(shell.transform.rotation.z, shell.transform.rotation.w), 4);
        Frames(3, 0.5f);
        Assert.Contains(shell, Engine.objects);
        Frames(1, 0.6f);
        Assert.DoesNotContain(shell, Engine.objects);
    }

    /// <summary>
    /// The brick sits to the right of the shell at x 20, so the kick goes to negative x.
    /// </summary>
    [Fact]
    public void Shell_FliesLeftWhenHitFromTheRight()
    {
        level.shell.SendMessage("OnTriggerEnter", level.brick);
        Assert.Equal(new Vector3(-1000, 2000, 0), level.shell.rigidbody.velocity);
    }

    /// <summary>
    /// A second ad loaded on the same screen is not shown, but loading World again shows it during
    /// Load's own frame.
    /// </summary>
    [Fact]
    public void World_ShowsOneAdOnceOneIsReady()
    {
        Load(Level.World);
        int shown = AdMobAndroid.shownCount;
        Frames(3);
        Assert.Equal(shown, AdMobAndroid.shownCount);
        AdMobAndroid.loadInterstitial();
        Frames(1);
        Assert.Equal(shown + 1, AdMobAndroid.shownCount);
        AdMobAndroid.loadInterstitial();
        Frames(3);
        Assert.Equal(shown + 1, AdMobAndroid.shownCount);
        Load(Level.World);
        Assert.Equal(shown + 2, AdMobAndroid.shownCount);
    }

    /// <summary>
    /// Escape loads Menu only on Android; on other platforms World stays loaded.
    /// </summary>
    [Theory]
    [InlineData(RuntimePlatform.Android, Level.Menu)]
    [InlineData(RuntimePlatform.LinuxPlayer, Level.World)]
    public void World_BackKeyOnAndroidOnly(RuntimePlatform platform, int loaded)
    {
        Load(Level.World);
        Application.platform = platform;
        Input.keys.Add(KeyCode.Escape);
        Frames(1);
        Assert.Equal(loaded, Application.loadedLevel);
    }

    /// <summary>
    /// Checks that each direction-like enum maps its reverse, neutral and forward values to -1, 0
    /// and 1.
    /// </summary>
    [Fact]
    public void TweenEnums_DirectionIsASign()
    {
        Assert.Equal(new[] { -1, 0, 1 }, new[] { Direction.Reverse, Direction.Toggle, Direction.Forward }.Select(d => (int)d));
        Assert.Equal(new[] { -1, 0, 1 }, new[] { DisableCondition.DisableAfterReverse, DisableCondition.DoNotDisable, DisableCondition.DisableAfterForward }.Select(d => (int)d));
        Assert.Equal(1, (int)EnableCondition.EnableThenPlay);
        Assert.Equal(0, (int)Trigger.OnClick);
    }
}
