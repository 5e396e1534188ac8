/*
 * Keeps the match state: health for player and monster, the elapsed-time score, the player's
 * temporary invincibility, and the switch to the win or lose UI in UIManager. AiWalking and
 * BulletBehaviour call PlayerGetHit and MonsterGetHit, and Update counts time only while gameStart
 * is true, so the score freezes once either side reaches zero. After a win, Upload_btn checks the
 * Firebase Realtime Database for the entered name, writes the score only if that name is new, then
 * fills the scoreboard text objects with up to ten records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Firebase;
using Firebase.Database;
using Random = System.Random; 

public class GameManager : MonoBehaviour
{
    //For Monster
    [Header("Monster")] 
    private int monBlood;
    
    //For Player
    [Header("Player")]
    private int playerBlood;
    
    [Header("Scole")] 
    
    private float timer_f; //For text show
    private int timer_i; //for text show
    
    [Header("Invincible")]
    private float invincibleTimer_f;
    private int invincibleTimer_i;
    public bool Invincible;

    //For Last Part UI
    [Header("UI")]
    public Text playerblood_text;
    public Text monsterblood_text;
    public Text timer_text;
    public GameObject Invincible_item;
    
    //For Wining
    [Header("Wining")]
    private bool gameStart;
    private bool gameWin;
    private bool gameLost;
    public GameObject Player;
    public GameObject Monster;
    
    //For PS4Input
    [Header("PS4Input")]
    private PS4Controller controls;
    private void Awake(){
        controls = new PS4Controller();
        // Each script builds its own PS4Controller; this one only listens for Close, which quits
        // the application.
        controls.GamePlay.Close.performed += ctx => Application.Quit();
        
        // DBreference is assigned only after the dependency check reports Available, so the upload
        // path depends on this check having finished.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available) {
                InitializeFirebase();
            } else {
                Debug.LogError(
                    "Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });
    }

    //For Firebase
    [Header("Firebase")]
    public DatabaseReference DBreference;
    public Firebase.DependencyStatus dependencyStatus;
    public DatabaseReference VoteReference;
    
    //For ScoreBoard
    [Header("ScoreBoard")]
    public Text username_input;
    public InputField username_field;
    private GameObject[] UserNameList;
    private GameObject[] PassTimeList;
    public GameObject Worning_text;
    
    void Start()
    {
        monBlood = 1000;
        playerBlood = 100;
        monsterblood_text.text = monBlood.ToString();
        playerblood_text.text = playerBlood.ToString();
        Invincible = false;

        gameStart = true;
        gameWin = false;
        gameLost = false;
    }

    void InitializeFirebase()
    {
        Debug.Log("Setting up Firebase DB");
        
        DBreference = FirebaseDatabase.DefaultInstance.RootReference;
    }

    public void Upload_btn()
    {
        StartCoroutine(FindSameData());
    }

    private IEnumerator ScoreUplod()
    {
        // Stores 10000 minus the elapsed seconds, so a shorter run gives a larger value: 42.5 s
        // becomes 9957.5, and LoadScoreboardData subtracts from 10000 again to show the time.
        timer_f = 10000f - timer_f;
        // The name entered becomes the database key, so each name holds one record.
        var DBTask = DBreference.Child("Score").Child(UserKey()).Child("Time").SetValueAsync(timer_f.ToString());

        yield return new WaitUntil(predicate: () => DBTask.IsCompleted);

        if (DBTask.Exception != null)
        {
            Debug.LogWarning(message: $"Failed to register task with {DBTask.Exception}");
        }
    }

    // A key may not hold / . # $ [ ] or control characters, so those become _.
    private string UserKey()
    {
        // Example: the name a.b#c gives the key a_b_c, so names that differ only in these
        // characters share one key and count as taken.
        return string.Concat(username_input.text.Select(c => "/.#$[]".Contains(c) || char.IsControl(c) ? '_' : c));
    }

    private IEnumerator FindSameData()
    {
        // Reading the name's node first means a name that already holds a score stops the upload.
        var DBTask = DBreference.Child("Score").Child(UserKey()).GetValueAsync();

        yield return new WaitUntil(predicate: () => DBTask.IsCompleted);

        if (DBTask.Exception != null)
        {
            Debug.LogWarning(message: $"Failed to register task with {DBTask.Exception}");
        }
        else if(DBTask.Result.Value == null)
        {
            StartCoroutine(ScoreUplod());
            gameObject.GetComponent<UIManager>().showScore();
            // Rows are filled by index, so there must be at least as many objects tagged Name and
            // Time as records returned, up to ten.
            UserNameList = GameObject.FindGameObjectsWithTag("Name");
            PassTimeList = GameObject.FindGameObjectsWithTag("Time");
            StartCoroutine(LoadScoreboardData());
        }
        else
        {
            // A taken name shows the warning and refocuses the field for another try, and nothing
            // is written.
            Worning_text.SetActive(true);
            username_field.ActivateInputField();
        }
    }

    private IEnumerator LoadScoreboardData()
    {
        // Asks for the last ten children in Time order; the loop below reverses them, so the entry
        // that sorts last fills the first row.
        var DBTask = DBreference.Child("Score").OrderByChild("Time").LimitToLast(10).GetValueAsync();

        yield return new WaitUntil(predicate: () => DBTask.IsCompleted);

        if (DBTask.Exception != null)
        {
            Debug.LogWarning(message: $"Failed to register task with {DBTask.Exception}");
        }
        else
        {
            DataSnapshot snapshot = DBTask.Result;
            int i = 0;
            
            foreach (var childSnapshot in snapshot.Children.Reverse())
            {
                var username = childSnapshot.Key;
                // Parses the string written by ScoreUplod, so time holds the stored 10000-minus
                // value, not the elapsed seconds.
                var time = float.Parse(childSnapshot.Child("Time").Value.ToString());
                
                UserNameList[i].GetComponent<Text>().text = username;
                PassTimeList[i].GetComponent<Text>().text = (10000 - time).ToString();
                
                Debug.Log(username);
                Debug.Log(10000 - time);
                i++;
            }
        }
    }
    
    private void OnEnable(){
        controls.GamePlay.Enable();
    }

    private void OnDisable(){
        controls.GamePlay.Disable();
    }


    public void PlayerGetHit()
    {
        // Starting from 100 at 20 per hit, the fifth hit reaches 0 and ends the game as lost;
        // every hit also starts the 3-second invincibility.
        playerBlood -= 20;
        playerblood_text.text = playerBlood.ToString();
        Invincible = true;
        if (playerBlood <= 0)
        {
            gameStart = false;
            gameLost = true;
            Player.SetActive(false);
            gameObject.GetComponent<UIManager>().showLostUI();
        }
    }

    public void MonsterGetHit()
    {
        // Starting from 1000 at 5 per bullet, the monster falls on the 200th hit, and the name
        // field is focused for the score upload.
        monBlood -= 5;
        monsterblood_text.text = monBlood.ToString();
        if (monBlood <= 0)
        {
            gameStart = false;
            gameWin = true;
            Monster.SetActive(false);
            gameObject.GetComponent<UIManager>().showWinUI();
            username_field.ActivateInputField();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gameStart)
        {
            //Game time counting
            timer_f = timer_f + Time.deltaTime;
            timer_i = (int) timer_f;
            timer_text.text = timer_i.ToString(); //score

            //Player Invincible mode
            if (Invincible)
            {
                Invincible_item.SetActive(true); //UI on
                invincibleTimer_f = invincibleTimer_f + Time.deltaTime;
                invincibleTimer_i = (int) invincibleTimer_f;
                // The truncated whole seconds reach 3 only after 3 full seconds; the timer then
                // resets so the next hit starts a fresh window.
                if (invincibleTimer_i >= 3)
                {
                    invincibleTimer_f = 0;
                    invincibleTimer_i = 0;
                    Invincible = false;
                    Invincible_item.SetActive(false); //UI off
                }
            }
        }
    }
}
