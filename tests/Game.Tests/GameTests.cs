/*
 * Drives the game end to end through the Host test harness: each test builds the scene, then
 * clicks icons, presses keys and advances frames or seconds, and checks the robot's briefing text,
 * the played sounds, the minigame objects and the mission icons. Static helpers wrap the input
 * steps: StartGame resets and loads the scene, ClickIcon and Press add one frame after their
 * input, and Open double-clicks an icon and skips the briefing. The tests share Host and the
 * game's singletons, so parallel runs are disabled and every test calls StartGame first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The robot that types the briefings and results; the tests read its active state and textbox.
    /// </summary>
    static RobotTalk Robot => Computer.instance.robot;
    /// <summary>
    /// Names of the clips SFX has played so far, in order, read from its AudioSource.
    /// </summary>
    static List<string> Sounds => SFX.instance.GetComponent<AudioSource>().played;

    /// <summary>
    /// Starts the game as the player does: the scene is built and its first frames run.
    /// </summary>
    static void StartGame()
    {
        // Clearing first drops any scene left by an earlier test before the game assembly is
        // loaded.
        Host.Clear();
        Host.Load(typeof(Computer).Assembly);
        Host.Run(0.05f);
    }

    static T Find<T>() where T : UnityEngine.Object
    {
        // Returns null when no such object exists, which several tests assert.
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
    }

    static void Press(KeyCode key)
    {
        Host.Press(key);
        Host.Frame();
    }

    static void ClickIcon(int mission)
    {
        // Mission n's icon is clicked at x = 100 * n, y = 550, so mission 3 is at (300, 550).
        Host.Click(100 * mission, 550);
        Host.Frame();
    }

    /// <summary>
    /// Double-clicks the mission's icon and reads the briefing to its end.
    /// </summary>
    static void Open(int mission)
    {
        ClickIcon(mission);
        ClickIcon(mission);
        // Each Space press moves the briefing on until the robot hides itself, which starts the
        // minigame.
        while(Robot.gameObject.activeSelf)
        {
            Press(KeyCode.Space);
        }
        Host.Frame();
    }

    static string IconSprite(int mission)
    {
        // Takes the icon at index mission - 1 of the found icons.
        return UnityEngine.Object.FindObjectsOfType<LevelSelectIcon>()[mission - 1].icon.GetComponent<SpriteRenderer>().sprite.name;
    }

    [Fact]
    public void LevelSelectOpensOnTwoClicksWithinASecond()
    {
        StartGame();
        Assert.Equal("Mission1.exe", Find<LevelSelectIcon>().iconText.text);
        ClickIcon(1);
        // The 1.1 second gap is over one second, so the next click doesn't complete a
        // double-click.
        Host.Run(1.1f);
        ClickIcon(1);
        Assert.False(Robot.gameObject.activeSelf);
        Host.Run(0.5f);
        // This click comes 0.5 s after the one before, so the pair opens the briefing.
        ClickIcon(1);
        Assert.True(Robot.gameObject.activeSelf);
    }

    [Fact]
    public void RobotTypesTheBriefingStartsTheGameAndMovesOnAfterTheResult()
    {
        StartGame();
        ClickIcon(4);
        ClickIcon(4);
        Host.Run(0.1f);
        // While typing, the textbox holds a proper prefix of the line.
        Assert.StartsWith(Robot.textbox.text, "Time to phish.");
        Assert.NotEqual("Time to phish.", Robot.textbox.text);
        Host.Run(1);
        Assert.Equal("Time to phish.", Robot.textbox.text);
        // Twelve beeps match the twelve non-space characters of "Time to phish.".
        Assert.Equal(12, Sounds.Count(s => s == "beep"));
        Press(KeyCode.Space);
        // The first Space after a full line moves to the next one, which has only begun typing.
        Assert.Equal("R", Robot.textbox.text);
        Press(KeyCode.Space);
        // A Space during typing shows the whole line at once.
        Assert.Equal("Right arrow phishes, left arrow skips.", Robot.textbox.text);
        Assert.Null(Find<TinderCard>());
        Press(KeyCode.Space);
        // The card only appears one frame after the last Space.
        Host.Frame();
        Assert.NotNull(Find<TinderCard>());

        Press(KeyCode.RightArrow);
        Host.Run(1);
        Assert.Equal("Mission complete!", Robot.textbox.text);
        Host.Run(1);
        Assert.False(Robot.gameObject.activeSelf);
    }

    [Fact]
    public void HackerTyperRevealsFourCharactersAKeyUntilComplete()
    {
        StartGame();
        Open(1);
        var typer = Find<HackerTyperMinigame>();
        Press(KeyCode.A);
        // Each key reveals four more characters: one key shows 4, two keys show 8.
        Assert.Equal("stru", typer.code.text);
        Press(KeyCode.B);
        Assert.Equal("struct h", typer.code.text);
        // Two keys give 2%, so keysToHit is 100 here, which the 0.02 scale also reflects.
        Assert.Equal("HACKING... 2%", typer.progressText.text);
        Assert.Equal(0.02f, typer.progressBar.transform.localScale.x, 3);
        // Two keys are already pressed, so this presses the rest up to keysToHit.
        for(int i = 2; i < typer.keysToHit; i++)
        {
            Press(KeyCode.A);
        }
        Assert.Equal("HACKING COMPLETE", typer.progressText.text);
        Assert.Equal("icon_complete", IconSprite(1));
    }

    [Fact]
    public void FirewallNotesCountHitsInTheirWindowAndMisses()
    {
        StartGame();
        Open(2);
        var game = Find<GuitarHeroMinigame>();
        Assert.Equal(4, game.notesToHit);
        Assert.Equal(2.5f, game.timeToCross);
        Press(KeyCode.Alpha1);
        // A key with no note in the hit window plays the error sound.
        Assert.Equal("error", Sounds.Last());
        for(int hits = 1; hits <= 4; hits++)
        {
            Note note;
            // Waits for a note that has reached y -36 or below while its blue channel is still 1.
            while((note = UnityEngine.Object.FindObjectsOfType<Note>().FirstOrDefault(n => n.transform.localPosition.y <= -36 && n.GetComponent<SpriteRenderer>().color.b == 1)) == null)
            {
                Host.Frame();
            }
            // The note's character cast to KeyCode gives the digit key, since Alpha1 equals '1'.
            Press((KeyCode)note.character);
            Assert.Contains("gh" + note.character, Sounds);
            Assert.EndsWith("Notes hit: " + hits + "/4", Computer.instance.instructionText.text);
        }
        Assert.Equal("icon_complete", IconSprite(2));
    }

    [Fact]
    public void SpaceInvadersWinsOnlyOnAHitInTheLastFifthOfTheTime()
    {
        StartGame();
        var rest = Camera.main.transform.position;
        Open(3);
        var sub = Find<Submarine>();
        var ship = Find<Spaceship>();
        // With speed 0 the ship stays put, so a rocket fired straight up reaches it.
        ship.speed = 0;
        // With 9 s left, the hit only does damage and the ship survives.
        Computer.instance.minigameTimeLeft = 9;
        float x = sub.transform.position.x;
        Host.Hold(KeyCode.RightArrow, 0.2f);
        Assert.True(sub.transform.position.x > x);
        Press(KeyCode.Space);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Rocket>(), r => r.fromSub);
        Host.Run(1.5f);
        Assert.Contains("damage", Sounds);
        Assert.True(ship.alive);

        // Waits up to 300 frames for a camera shake to begin.
        for(int i = 0; i < 300 && Shake.instance.shaking == 0; i++)
        {
            Host.Frame();
        }
        Assert.True(Shake.instance.shaking > 0);
        Host.Frame();
        Assert.NotEqual(rest, Camera.main.transform.position);
        // Up to 60 frames for the shake to end, after which the camera is back where it was before
        // the mission.
        for(int i = 0; i < 60 && Shake.instance.shaking > 0; i++)
        {
            Host.Frame();
        }
        Assert.Equal(rest, Camera.main.transform.position);

        // After the 1.1 s run, about 5.1 s are left, within the last fifth of the mission time, so
        // this hit destroys the ship.
        Computer.instance.minigameTimeLeft = 6.2f;
        Host.Run(1.1f);
        Press(KeyCode.Space);
        Host.Run(1.5f);
        Assert.False(ship.alive);
        Assert.NotNull(Find<Explosions>());
        Assert.Equal("icon_complete", IconSprite(3));
    }

    [Fact]
    public void PhishingCardIsWonByPhishingAPhishableProfile()
    {
        StartGame();
        Open(4);
        Assert.Equal("Alex, 24", Find<TinderCard>().nameText.text);
        Press(KeyCode.LeftArrow);
        Host.Run(1);
        Assert.Equal("Mission failed!", Robot.textbox.text);
        Assert.Equal("icon_incomplete", IconSprite(4));

        Host.Run(1);
        Open(4);
        Press(KeyCode.RightArrow);
        Host.Run(1);
        Assert.Equal("icon_complete", IconSprite(4));
    }

    [Fact]
    public void MissionIsLostWhenTheTimeRunsOutAndTheIconsOpenAgain()
    {
        StartGame();
        Open(3);
        Assert.Equal("music_fast", Computer.instance.music.clip.name);
        ClickIcon(1);
        // Clicks on another icon while a mission runs don't open its briefing.
        ClickIcon(1);
        // After 29 s the robot is still hidden; the result follows within the next 2 s.
        Host.Run(29);
        Assert.False(Robot.gameObject.activeSelf);
        Host.Run(2);
        Assert.Equal("Mission failed!", Robot.textbox.text);
        Assert.Equal("icon_incomplete", IconSprite(3));
        // The fast music plays only during the minigame and is swapped back on the result.
        Assert.Equal("music", Computer.instance.music.clip.name);
        Host.Run(1);
        Assert.Null(Find<SpaceInvadersMinigame>());
        // One second after the result the minigame is gone and the instruction text is empty.
        Assert.Equal("", Computer.instance.instructionText.text);
        ClickIcon(1);
        ClickIcon(1);
        Assert.True(Robot.gameObject.activeSelf);
    }

    [Fact]
    public void FishSwimsRightAndRestartsAtX195()
    {
        StartGame();
        var fish = Find<Fish>().transform;
        int restarts = 0;
        // Checks 1800 frames, thirty seconds at 60 frames a second.
        for(int i = 0; i < 60 * 30; i++)
        {
            float x = fish.position.x;
            Host.Frame();
            if(fish.position.x < x)
            {
                restarts++;
                // Any leftward jump puts the fish back at x 195 with y between 85 and 279.
                Assert.Equal(195, fish.position.x);
                Assert.InRange(fish.position.y, 85, 279);
            }
            else Assert.True(fish.position.x > x);
        }
        Assert.True(restarts > 0);
    }

    [Fact]
    public void WrongSettingsAndUnknownSoundsThrow()
    {
        StartGame();
        var game = new GameObject("Game").AddComponent<GuitarHeroMinigame>();
        var settings = new Dictionary<string, object> { { "beatLength", 1.0 }, { "timeToCross", 2f }, { "notesToHit", 5 } };
        // beatLength holds a boxed double, and unboxing it as float throws InvalidCastException.
        Assert.Throws<InvalidCastException>(() => game.SetSettings(settings));
        settings.Remove("beatLength");
        Assert.Throws<KeyNotFoundException>(() => game.SetSettings(settings));
        // A sound name SFX doesn't know throws rather than doing nothing.
        Assert.Throws<KeyNotFoundException>(() => SFX.play("explosion", 1));
    }

    [Fact]
    public void ExplosionShowsItsSpriteAndRemovesItselfAfterItsTime()
    {
        StartGame();
        // missions[2] is mission 3, whose minigame holds the spaceship's explosion template.
        var explosion = UnityEngine.Object.Instantiate(((SpaceInvadersMinigame)Computer.instance.missions[2].minigame).spaceship.explosionsTemplate);
        explosion.onlySmall = true;
        explosion.time = 0.2f;
        Host.Run(0.1f);
        Assert.Equal("explosion_small", explosion.GetComponent<SpriteRenderer>().sprite.name);
        Host.Run(0.15f);
        // Unity's == reports a destroyed object as null; 0.25 s have passed against a time of 0.2
        // s.
        Assert.True(explosion == null);
    }

    [Fact]
    public void StopMinigameFreezesEachGame()
    {
        StartGame();
        Open(1);
        var typer = Find<HackerTyperMinigame>();
        typer.StopMinigame();
        Press(KeyCode.A);
        // After StopMinigame, key presses reveal no code.
        Assert.Equal("", typer.code.text);

        // Setting the timer to zero ends the running mission so the next icon can be opened.
        Computer.instance.minigameTimeLeft = 0;
        Host.Run(2);
        Open(2);
        Host.Run(2);
        Find<GuitarHeroMinigame>().StopMinigame();
        var notes = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.sprite.name == "note").ToList();
        var before = notes.Select(n => n.transform.position.y).ToList();
        Host.Run(1);
        Assert.NotEmpty(notes);
        // Stopped notes keep their heights over a whole second.
        Assert.Equal(before, notes.Select(n => n.transform.position.y));

        Computer.instance.minigameTimeLeft = 0;
        Host.Run(2);
        Open(3);
        Host.Run(0.5f);
        Find<SpaceInvadersMinigame>().StopMinigame();
        var ship = Find<Spaceship>().transform;
        var sub = Find<Submarine>().transform;
        float shipX = ship.position.x, subX = sub.position.x;
        // Held arrows move neither the submarine nor the ship once the game is stopped.
        Host.Hold(KeyCode.LeftArrow, 0.5f);
        Assert.Equal(shipX, ship.position.x);
        Assert.Equal(subX, sub.position.x);
    }
}
