using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It builds a level and the world-select screen, plays a few
/// steps of them as a player would and prints what the scripts did.
/// </summary>
public static class Program
{
    private static Level level;

    public static void Main()
    {
        Application.onLoadLevel = Level.Build;
        PlayerPrefs.SetInt("Level", 1);
        Application.LoadLevel(Level.Play);
        level = Level.current;
        Step("level loaded", 1);
        EasyTouch.Touch(0, level.buttonRight);
        Step("holding ButtonRight", 4);
        Step("holding ButtonRight", 4);
        Step("holding ButtonRight", 4);
        EasyTouch.Lift(0);
        Step("lifted the finger", 1);
        EasyTouch.Touch(0, level.buttonJump);
        Step("tapped ButtonJump", 0);
        level.controller.isGrounded = false;
        EasyTouch.Lift(0);
        Step("in the air", 5);

        level.hero.SendMessage("OnTriggerEnter", level.house);
        Frames(1);
        var stars = new[] { level.player.star1, level.player.star2, level.player.star3 }.Where(Level.Shown).Select(s => s.name);
        Console.WriteLine("reached the House: complete screen " + Level.Shown(level.player.complete) + ", stars " + string.Join(",", stars)
            + "; saved Life, Coin, TimeLife, level 2 unlocked: " + string.Join(", ", new[] { "Life", "Coin", "TimeLife", "2" }.Select(PlayerPrefs.GetInt)));

        Application.LoadLevel(Level.World);
        Frames(3);
        Console.WriteLine("world screen, no ad loaded: ads shown " + AdMobAndroid.shownCount);
        AdMobAndroid.loadInterstitial();
        Frames(1);
        Console.WriteLine("an ad loaded: ads shown " + AdMobAndroid.shownCount);
        Application.platform = RuntimePlatform.Android;
        Input.keys.Add(KeyCode.Escape);
        Frames(1);
        Console.WriteLine("Android back key: loaded level " + Application.loadedLevel);
    }

    /// <summary>Runs count frames of the given length in seconds; the tests run theirs with it too.</summary>
    public static void Frames(int count, float seconds = 0.02f)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(seconds);
        }
    }

    /// <summary>Runs the frames, then prints the hero.</summary>
    private static void Step(string step, int frames)
    {
        Frames(frames);
        var hero = level.hero;
        Console.WriteLine(step + ": position " + hero.transform.position + ", facing " + hero.transform.localScale.x
            + ", texture " + hero.renderer.material.mainTexture?.name + ", clip " + (hero.audio.isPlaying ? hero.audio.clip.name : "none")
            + ", smoke " + Engine.objects.Count(o => o.name == "Smoke(Clone)"));
    }
}
