/*
 * Runs the mission menu. Start lays out one numbered icon per mission; a click opens that
 * mission's briefing through the robot, and the robot's callback starts the mission by copying its
 * minigame or card template. Update then counts the time down. MissionDone, reached on a win, a
 * loss or a timeout, stops the game and shows a result whose callback, MissionOver, destroys the
 * copy and frees the menu. The open index and the running flag carry state between these
 * callbacks, so they must come in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Computer : MonoBehaviour
{
    public static Computer instance;

    [System.Serializable]
    public class Mission
    {
        public string[] briefing;
        // A mission plays either a minigame or a card.
        public Minigame minigame;
        public TinderCard card;
        public float time;
        public Dictionary<string, object> settings;
    }

    public List<Mission> missions;
    public LevelSelectIcon iconTemplate;
    public RobotTalk robot;
    public TextMeshProUGUI instructionText;
    public AudioSource music;
    public AudioClip normalMusic;
    public AudioClip fastMusic;

    public float minigameTimeTotal;
    public float minigameTimeLeft;

    List<LevelSelectIcon> icons = new List<LevelSelectIcon>();
    int open = -1;
    bool running = false;
    Minigame minigame;
    TinderCard card;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0; i < missions.Count; i++)
        {
            var icon = Instantiate(iconTemplate);
            // Icons sit 100 apart from x -300 at y 250; four missions give -300, -200, -100 and 0.
            icon.transform.position = new Vector3(-300 + i*100, 250, 0);
            icon.SetValues(i + 1, OpenMission);
            icon.setComplete(false);
            icons.Add(icon);
        }
        PlayMusic(normalMusic);
    }

    // Update is called once per frame
    void Update()
    {
        if(!running) return;

        minigameTimeLeft -= Time.deltaTime;
        if(minigameTimeLeft <= 0)
        {
            MissionDone(false);
        }
    }

    public void PlayFastMusic()
    {
        PlayMusic(fastMusic);
    }

    void PlayMusic(AudioClip clip)
    {
        music.clip = clip;
        music.Play();
    }

    void OpenMission(int id)
    {
        // Icons take no clicks while a mission is open.
        if(open >= 0) return;

        open = id - 1;
        robot.SetValues(missions[open].briefing, StartMission, waitForInput: true);
        robot.gameObject.SetActive(true);
    }

    void StartMission()
    {
        robot.gameObject.SetActive(false);
        var mission = missions[open];
        if(mission.minigame != null)
        {
            // Each start copies the template, so a replayed mission begins with fresh state.
            minigame = Instantiate(mission.minigame);
            minigame.SetDoneCallback(MissionDone);
            minigame.SetSetInstructionText(text => instructionText.text = text);
            if(mission.settings != null)
            {
                minigame.SetSettings(mission.settings);
            }
        }
        else
        {
            card = Instantiate(mission.card);
            card.doneCallback = MissionDone;
        }
        minigameTimeTotal = mission.time;
        minigameTimeLeft = mission.time;
        running = true;
    }

    /// <summary>
    /// Only the first report of a mission counts: the typer reports every frame once it is done.
    /// </summary>
    void MissionDone(bool won)
    {
        if(!running) return;

        running = false;
        // The field is never nulled, but a destroyed Unity object compares equal to null, so after
        // MissionOver a later card mission does not stop the old, destroyed minigame.
        if(minigame != null)
        {
            minigame.StopMinigame();
        }
        if(won)
        {
            // open still holds the index here; it is reset only in MissionOver.
            icons[open].setComplete(true);
        }
        PlayMusic(normalMusic);
        robot.SetValues(new[] { won ? "Mission complete!" : "Mission failed!" }, MissionOver, waitForInput: false);
        robot.gameObject.SetActive(true);
    }

    void MissionOver()
    {
        if(minigame != null)
        {
            Destroy(minigame.gameObject);
        }
        if(card != null)
        {
            Destroy(card.gameObject);
        }
        instructionText.text = "";
        robot.gameObject.SetActive(false);
        open = -1;
    }
}
