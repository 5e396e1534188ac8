// The start: does Unity's part, building the scene and running it from typed lines.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

var gm = Scene.Build();
// Host.Frame sends Start to each active script, so they have started before the first typed line
// is handled.
Host.Frame(1 / 60f); //the first frame
var ui = gm.GetComponent<UIManager>();
var cam = gm.Player.GetComponent<playerMove>().cameraControl;
// Parsed with the invariant culture, so "0.5" reads alike in every locale. A word that is not a
// number throws FormatException, which the loop reports and carries on.
float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

string line;
// Checked before each read, so a line that leads to Application.Quit, such as "set start 1", ends
// the loop, as does the end of input.
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words.FirstOrDefault())
        {
            // "set leftStick 0 1" pushes the stick fully up. A trigger takes one value, as in "set
            // rightTrigger 1", leaving y at 0, and all zeros raise canceled instead of performed.
            case "set" when words.Length is 3 or 4:
                Gamepad.Set(words[1], Number(words[2]), words.Length == 4 ? Number(words[3]) : 0);
                break;
            case "wait" when words.Length == 2:
                Scene.Wait(Number(words[1]));
                break;
            // Placed ahead of the plain "type" and "upload" cases, so those run only while the win
            // screen is active.
            case "type" or "upload" when !ui.winUI.activeSelf:
                Console.WriteLine("The win screen is not up.");
                break;
            case "type":
                // Dropping the four letters of "type" between two trims keeps inner spaces: "type
                // my name" sets "my name".
                gm.username_input.text = line.Trim().Substring(4).Trim();
                break;
            case "upload":
                gm.Upload_btn();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Not a command: " + line);
                break;
        }
    }
    catch (FormatException)
    {
        Console.WriteLine("Not a number in: " + line);
    }
}

void Show()
{
    var cameraMove = cam.GetComponent<CameraMove>();
    Console.WriteLine("screen: " + new[] { ui.playingUI, ui.winUI, ui.lostUI, ui.scoreUI }.First(s => s.activeSelf).name);
    Console.WriteLine("player blood: " + gm.playerblood_text.text);
    Console.WriteLine("monster blood: " + gm.monsterblood_text.text);
    Console.WriteLine("timer: " + gm.timer_text.text);
    Console.WriteLine("invincible: " + (gm.Invincible_item.activeSelf ? "shown" : "hidden"));
    Console.WriteLine($"camera: mode {cameraMove.mode}, field of view {cam.GetComponent<Camera>().fieldOfView}");
    Console.WriteLine("player: " + gm.Player.transform.position);
    Console.WriteLine("monster: " + gm.Monster.transform.position);
    if (ui.winUI.activeSelf) Console.WriteLine("warning: " + (gm.Worning_text.activeSelf ? "shown" : "hidden"));
    if (!ui.scoreUI.activeSelf) return;
    var rows = GameObject.FindGameObjectsWithTag("Name").Zip(GameObject.FindGameObjectsWithTag("Time"));
    foreach (var (name, time) in rows.Where(r => r.First.GetComponent<Text>().text != null))
        Console.WriteLine($"row: {name.GetComponent<Text>().text} {time.GetComponent<Text>().text}");
}
