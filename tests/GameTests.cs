/*
 * Runs the game from a freshly built scene for each test, driving it only through named gamepad
 * controls and fixed 1/60 s frames. The tests check movement, aiming, shooting, the monster's
 * chase, hits and speed changes, winning, losing, quitting, the screens and the score upload. Each
 * instance's field initializer calls Host.Reset and rebuilds the scene. Parallel runs are off
 * because the engine's state is static and the database file is named by a process-wide
 * environment variable.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the start's scene by gamepad values and frames; engine state is static.
public class GameTests
{
    GameManager gm = Build();
    GameObject player => gm.Player;
    GameObject monster => gm.Monster;
    UIManager ui => gm.GetComponent<UIManager>();
    GameObject cam => player.GetComponent<playerMove>().cameraControl;
    /// <summary>
    /// Single also asserts that exactly one screen is active.
    /// </summary>
    string Screen => new[] { ui.playingUI, ui.winUI, ui.lostUI, ui.scoreUI }.Single(s => s.activeSelf).name;
    /// <summary>
    /// Only active bullets count, so the inactive prefab, also tagged Bullet, is left out.
    /// </summary>
    static GameObject[] Bullets => GameObject.FindGameObjectsWithTag("Bullet");
    static string[] Texts(string tag) => GameObject.FindGameObjectsWithTag(tag).Select(t => t.GetComponent<Text>().text).ToArray();

    static GameManager Build()
    {
        Host.Reset();
        var built = Scene.Build();
        Host.Frame(1 / 60f); //the first frame, where the scripts start
        return built;
    }

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString());

    void WalkNearTheMonster()
    {
        // At the 4 units a second the first test expects, two seconds put the player at z = 8, 17
        // units from the monster at z = 25.
        Gamepad.Set("leftStick", 0, 1);
        Scene.Wait(2);
        Gamepad.Set("leftStick", 0, 0);
    }

    [Fact]
    public void SticksMoveTheBodyAndPitchTheAim()
    {
        Gamepad.Set("leftStick", 0, 1);
        Scene.Wait(1);
        Near(new Vector3(0, 0, 4), player.transform.position);
        Gamepad.Set("leftStick", 0, 0);
        Gamepad.Set("rightStick", 1, 0);
        Scene.Wait(1);
        Gamepad.Set("rightStick", 0, 1);
        Scene.Wait(1);
        Gamepad.Set("rightStick", 0, 0);
        Gamepad.Set("leftStick", 0, 1);
        Scene.Wait(1);
        // Only the first second of right stick has x, so it gives all 70 degrees of yaw. The
        // upward second pitches just the bullet spawn to 340, that is -20. The last second walks 4
        // units along the new heading from z = 4.
        var yaw = 70 * MathF.PI / 180;
        Near(new Vector3(4 * MathF.Sin(yaw), 0, 4 + 4 * MathF.Cos(yaw)), player.transform.position);
        Near(new Vector3(0, 70, 0), player.transform.eulerAngles);
        Near(new Vector3(340, 70, 0), player.GetComponent<PlayerWeapon>().bulletSpawn.eulerAngles);
    }

    [Fact]
    public void HoldingL2AimsTheCamera()
    {
        var cameraMove = cam.GetComponent<CameraMove>();
        Gamepad.Set("leftTrigger", 1);
        Scene.Wait(1);
        Assert.Equal((3, 60f, true), (cameraMove.mode, cam.GetComponent<Camera>().fieldOfView, cameraMove.shootCenter.activeSelf));
        Near(cameraMove.shoot_p.transform.position, cam.transform.position);
        Gamepad.Set("leftTrigger", 0);
        Scene.Wait(0.1f);
        Assert.Equal((1, 100f, false), (cameraMove.mode, cam.GetComponent<Camera>().fieldOfView, cameraMove.shootCenter.activeSelf));
    }

    [Fact]
    public void R2FiresOneBulletAPressThatLivesForItsLifeTime()
    {
        player.transform.rotation = Quaternion.Euler(0, 180, 0); //away from the monster
        Gamepad.Set("rightTrigger", 1);
        // The bullet exists right after Gamepad.Set, with no frame run, one unit ahead of the
        // turned player.
        Near(new Vector3(0, 0, -1), Bullets.Single().transform.position);
        Scene.Wait(0.5f);
        // 15 units in 30 frames: the bullet flies 30 units a second.
        Near(new Vector3(0, 0, -16), Bullets.Single().transform.position);
        Gamepad.Set("rightTrigger", 0.5f); //still held
        Assert.Single(Bullets);
        Gamepad.Set("rightTrigger", 0);
        Gamepad.Set("rightTrigger", 1);
        Assert.Equal(2, Bullets.Length);
        // The first bullet, made at 0 s, is still there at 4.9 s and gone by 5.1 s, while the
        // second, made at 0.5 s, remains.
        Scene.Wait(4.4f);
        Assert.Equal(2, Bullets.Length);
        Scene.Wait(0.2f);
        Assert.Single(Bullets);
    }

    [Fact]
    public void OnlyBulletsReachingFubuzillaHurtIt()
    {
        Gamepad.Set("rightTrigger", 1);
        // From the spawn at z = 1 the bullet meets the monster's 1.6 reach near z = 23.4, about
        // 0.75 s at 30 units a second.
        Scene.Wait(1);
        Assert.Equal("995", gm.monsterblood_text.text);
        Assert.Empty(Bullets);
        var wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0, 0, 10);
        // The test expects this non-trigger wall of radius 0.5 to stop the second bullet near z =
        // 9.4, so the count stays at 995.
        wall.AddComponent<Collider>();
        Gamepad.Set("rightTrigger", 0);
        Gamepad.Set("rightTrigger", 1);
        Scene.Wait(1);
        Assert.Equal("995", gm.monsterblood_text.text);
        Assert.Empty(Bullets);
    }

    [Fact]
    public void FubuzillaChasesFromTwentyUnitsAndHitsEveryThreeSeconds()
    {
        Scene.Wait(1);
        Near(new Vector3(0, 0, 25), monster.transform.position);
        WalkNearTheMonster();
        Scene.Wait(0.5f);
        Assert.True(monster.transform.position.z < 25);
        // Runs up to 50 s of frames until the first hit lowers the blood from 100. The checks
        // after it expect the next hit 3 s later, taking 80 to 60.
        for (int i = 0; i < 3000 && gm.playerblood_text.text == "100"; i++) Host.Frame(1 / 60f);
        Scene.Wait(2.9f);
        Assert.Equal(("80", true), (gm.playerblood_text.text, gm.Invincible_item.activeSelf));
        Scene.Wait(0.2f);
        Assert.Equal("60", gm.playerblood_text.text);
    }

    [Fact]
    public void EveryThreeSecondsTheMonsterGetsARandomSpeed()
    {
        var agent = monster.GetComponent<NavMeshAgent>();
        for (int round = 0; round < 2; round++)
        {
            agent.speed = 1;
            // Set to 1 at 0 s and again at 3.1 s, the speed must hold for 2.8 s and have changed
            // 0.3 s later. The changes therefore fall between 2.8 and 3.1 s and between 5.9 and
            // 6.2 s.
            Scene.Wait(2.8f);
            Assert.Equal(1, agent.speed);
            Scene.Wait(0.3f);
            Assert.Contains(agent.speed, new[] { 5f, 0.7f });
        }
    }

    [Fact]
    public void TwoHundredHitsWinAndStopTheTimer()
    {
        for (int i = 0; i < 200; i++)
        {
            Gamepad.Set("rightTrigger", 1);
            Host.Frame(1 / 60f);
            Gamepad.Set("rightTrigger", 0);
            Host.Frame(1 / 60f);
        }
        Scene.Wait(1);
        Assert.Equal(("win", false, true), (Screen, monster.activeSelf, gm.username_field.isFocused));
        var timer = gm.timer_text.text;
        Scene.Wait(2);
        Assert.Equal(timer, gm.timer_text.text);
    }

    [Fact]
    public void FiveHitsLoseAndStopThePlayersInput()
    {
        WalkNearTheMonster();
        for (int i = 0; i < 6000 && player.activeSelf; i++) Host.Frame(1 / 60f);
        Assert.Equal(("lost", "0", false), (Screen, gm.playerblood_text.text, player.activeSelf));
        Gamepad.Set("rightTrigger", 1);
        Assert.Empty(Bullets);
    }

    [Fact]
    public void OptionsQuits()
    {
        Gamepad.Set("start", 1);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void UIManagerShowsOneScreenAtATime()
    {
        Assert.Equal("playing", Screen);
        foreach (var (show, name) in new (Action, string)[] { (ui.showWinUI, "win"), (ui.showLostUI, "lost"), (ui.showScore, "score"), (ui.showPlayingUI, "playing") })
        {
            show();
            Assert.Equal(name, Screen);
        }
    }

    GameManager Upload(string name, float seconds)
    {
        // Reassigns the field so player, ui and Screen refer to the new scene. The database file,
        // named by the environment variable, outlives the rebuild.
        gm = Build();
        Scene.Wait(seconds);
        gm.username_input.text = name;
        SpinWait.SpinUntil(() => gm.DBreference != null, 5000); //set off the main thread
        gm.Upload_btn();
        Scene.Wait(0.1f);
        return gm;
    }

    [Fact]
    public void UploadListsTheFastestFirstAndKeepsATakenName()
    {
        // A new file per run keeps scores from earlier runs out of the list.
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        Environment.SetEnvironmentVariable("FIREBASE_DATABASE_FILE", file);
        Upload("alice", 2);
        Upload("bob", 1);
        Assert.Equal("score", Screen);
        // Only two slots hold names, bob's 1 s ahead of alice's 2 s.
        Assert.Equal(new[] { "bob", "alice" }, Texts("Name").Take(3).Where(t => t != null));
        Assert.InRange(float.Parse(Texts("Time")[0]), 1, 1.1f);
        Assert.InRange(float.Parse(Texts("Time")[1]), 2, 2.1f);
        var stored = File.ReadAllText(file);
        Upload("bob", 3);
        Assert.Equal(("playing", true, true), (Screen, gm.Worning_text.activeSelf, gm.username_field.isFocused));
        Assert.Equal(stored, File.ReadAllText(file));
        Upload("x/y.z", 4); //made one valid key
        Assert.Equal("score", Screen);
        // The stub's Child rejects "." and splits at "/", so the test expects each to be replaced
        // by "_".
        Assert.Contains("x_y_z", Texts("Name"));
    }
}
