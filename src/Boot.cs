/*
 * Runs once at load, before any frame, and wires by hand every object the other scripts need. It
 * makes the camera, fish and SFX at the root, and builds the icon, note, rocket, explosion, card
 * and one template per minigame under an inactive holder. It then hands those templates to the
 * Computer as its list of missions. Order matters only where a script reads its fields in Awake or
 * OnEnable, which is why SFX and the robot are filled while inactive; the Computer reads its
 * missions in Start, so filling them after AddComponent is enough.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

/// <summary>
/// Builds in code what the scene holds: the camera, the fish, the sounds, the computer and its
/// missions, and the templates that the scripts copy. The art and sounds are blank placeholders
/// with names only.
/// </summary>
public static class Boot
{
    [RuntimeInitializeOnLoadMethod]
    static void BuildScene()
    {
        new GameObject("Main Camera").AddComponent<Camera>().gameObject.AddComponent<Shake>();
        Art(Make("Fish", null, 0, 0), "fish", 32, 16).gameObject.AddComponent<Fish>();

        // SFX reads its clips in Awake, so they are filled while it is inactive.
        var sfxObject = new GameObject("SFX");
        sfxObject.SetActive(false);
        var sounds = new[] { "beep", "error", "gh1", "gh2", "gh3", "gh4", "damage", "alien_rocket" };
        // Each entry pairs a sound name with a one-sample clip of the same name made by Clip.
        sfxObject.AddComponent<SFX>().sfxs = sounds.Select(n => new SFX.SFXClip { name = n, clip = Clip(n) }).ToList();
        sfxObject.SetActive(true);

        // Templates sit under an inactive holder, so only their copies run.
        var templates = new GameObject("Templates");
        templates.SetActive(false);

        // Because the holder is inactive, components added to templates get no Awake or OnEnable;
        // Instantiate puts each copy at the root, where it is active and wakes.
        var icon = Make("Icon", templates.transform, 0, 0).AddComponent<LevelSelectIcon>();
        icon.iconText = Text("Label", icon.transform, 0, -24);
        icon.icon = Art(Make("Image", icon.transform, 0, 0), "icon_incomplete", 32, 32).gameObject;
        icon.complete = Blank("icon_complete");
        // The incomplete sprite is the one the Image renderer already shows, so a fresh icon looks
        // incomplete; complete is a separate blank sprite.
        icon.incomplete = icon.icon.GetComponent<SpriteRenderer>().sprite;

        var note = Art(Make("Note", templates.transform, 0, 0), "note", 49, 48).gameObject.AddComponent<Note>();
        note.splatSprite = Blank("splat");
        var rocket = Art(Make("Rocket", templates.transform, 0, 0), "rocket", 6, 16).gameObject.AddComponent<Rocket>();
        var explosion = Art(Make("Explosion", templates.transform, 0, 0), "explosion", 32, 32).gameObject.AddComponent<Explosions>();
        explosion.explosion = explosion.GetComponent<SpriteRenderer>().sprite;
        explosion.smallExplosion = Blank("explosion_small");

        var typer = Make("HackerTyper", templates.transform, 0, 0).AddComponent<HackerTyperMinigame>();
        typer.code = Text("Code", typer.transform, 0, 50);
        typer.progressText = Text("Progress", typer.transform, 0, -170);
        var progressBack = Make("ProgressBack", typer.transform, 0, -200);
        progressBack.transform.localScale = new Vector3(400, 20, 1);
        // The bar is a child at local (0, 0), so it inherits ProgressBack's 400 by 20 scale and is
        // stretched 400 times wide and 20 times tall around a point 200 below the typer.
        typer.progressBar = Art(Make("ProgressBar", progressBack.transform, 0, 0), "bar", 1, 1).gameObject;

        var notes = Make("GuitarHero", templates.transform, 0, 0).AddComponent<GuitarHeroMinigame>();
        // The note template lies outside the GuitarHero hierarchy, so a copy of GuitarHero still
        // points at it, while noteParent, which is inside, points at the copy's own Notes.
        notes.noteTemplate = note;
        notes.noteParent = Make("Notes", notes.transform, 0, 0);
        notes.helpText = Help(notes.transform, "Press the key of a note's lane, 1 to 4, as it crosses the line.");

        var invaders = Make("SpaceInvaders", templates.transform, 0, 0).AddComponent<SpaceInvadersMinigame>();
        invaders.submarine = Art(Make("Submarine", invaders.transform, 0, -250), "submarine", 48, 24).gameObject.AddComponent<Submarine>();
        // Both ships share the rocket and explosion templates, which likewise stay outside the
        // copied SpaceInvaders hierarchy.
        invaders.submarine.rocketTemplate = rocket;
        invaders.submarine.explosionsTemplate = explosion;
        invaders.spaceship = Art(Make("Spaceship", invaders.transform, 0, 220), "spaceship", 64, 32).gameObject.AddComponent<Spaceship>();
        invaders.spaceship.rocketTemplate = rocket;
        invaders.spaceship.explosionsTemplate = explosion;
        invaders.helpText = Help(invaders.transform, "Hit the alien ship when the time is nearly out.");

        var card = Make("Card", templates.transform, 0, 0).AddComponent<TinderCard>();
        card.nameText = Text("Name", card.transform, 0, 80);
        card.descriptionText = Text("Description", card.transform, 0, -80);
        card.picture = Art(Make("Picture", card.transform, 0, 0), "picture", 100, 100);
        card.name = "Alex, 24";
        card.description = "Keeps every password on a sticky note.";
        card.face = new Texture2D(100, 100);
        card.canBePhished = true;
        // Centred at x -250 and 300 wide, the skip area spans x -400 to -100 and y -200 to 200;
        // the scam area mirrors it at x 100 to 400.
        card.skipBounds = new Bounds(new Vector3(-250, 0, 0), new Vector3(300, 400, 0));
        card.scamBounds = new Bounds(new Vector3(250, 0, 0), new Vector3(300, 400, 0));

        var computerObject = new GameObject("Computer");
        var computer = computerObject.AddComponent<Computer>();
        computer.music = computerObject.AddComponent<AudioSource>();
        computer.normalMusic = Clip("music");
        computer.fastMusic = Clip("music_fast");
        computer.instructionText = Text("Instructions", computer.transform, 0, -280);
        computer.iconTemplate = icon;
        // RobotTalk reads its lines in OnEnable, so it stays inactive until the computer fills them.
        var robotObject = Make("Robot", computer.transform, 0, -120);
        robotObject.SetActive(false);
        computer.robot = robotObject.AddComponent<RobotTalk>();
        computer.robot.textbox = Text("RobotText", robotObject.transform, 0, 0);
        // Start numbers the icons 1 to 4 in this order. Only the firewall mission passes settings;
        // the others leave them null and skip SetSettings. The phishing mission has no minigame,
        // so StartMission copies its card. time is the countdown in seconds.
        computer.missions = new List<Computer.Mission>
        {
            new Computer.Mission { briefing = new[] { "Hello, agent.", "Break into the bank's server. Type!" }, minigame = typer, time = 30 },
            new Computer.Mission
            {
                briefing = new[] { "A firewall is in the way.", "Hit the notes with the keys 1 to 4." }, minigame = notes, time = 30,
                settings = new Dictionary<string, object> { { "beatLength", 1.2f }, { "timeToCross", 2.5f }, { "notesToHit", 4 } }
            },
            new Computer.Mission { briefing = new[] { "Aliens guard the server.", "Shoot their ship at the very end." }, minigame = invaders, time = 30 },
            new Computer.Mission { briefing = new[] { "Time to phish.", "Right arrow phishes, left arrow skips." }, card = card, time = 15 },
        };
    }

    static GameObject Make(string name, Transform parent, float x, float y)
    {
        var o = new GameObject(name);
        // The parent is set first so that x and y are taken relative to it; a null parent leaves
        // them as world coordinates.
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static SpriteRenderer Art(GameObject o, string sprite, float width, float height)
    {
        var renderer = o.AddComponent<SpriteRenderer>();
        renderer.sprite = Blank(sprite);
        renderer.size = new Vector2(width, height);
        return renderer;
    }

    static Sprite Blank(string name)
    {
        // A new 1 by 1 texture with its pivot at the centre; the name is all that tells these
        // sprites apart.
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    static AudioClip Clip(string name)
    {
        // One sample on one channel at 44100 Hz, not streamed: a silent clip whose name is all
        // that identifies it.
        return AudioClip.Create(name, 1, 1, 44100, false);
    }

    static TextMeshProUGUI Text(string name, Transform parent, float x, float y)
    {
        return Make(name, parent, x, y).AddComponent<TextMeshProUGUI>();
    }

    static GameObject Help(Transform parent, string text)
    {
        var help = Text("Help", parent, 0, 0);
        help.text = text;
        // The returned object starts inactive, so the text stays hidden until something activates
        // it.
        help.gameObject.SetActive(false);
        return help.gameObject;
    }
}
