/*
 * Runs a rhythm minigame: a coroutine spawns a Note every beatLength seconds with a random key
 * from 1 to 4, linking each to the one before it. Notes report back through Hit and Missed, and
 * doneCallback(true) fires when the hit count reaches notesToHit. StopMinigame sets done, which
 * ends spawning and the click-to-show help text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuitarHeroMinigame : Minigame
{
    public Note noteTemplate;
    public GameObject noteParent;
    public int notesToHit = 5;
    public GameObject helpText;
    bool done = false;
    int notesDone = 0;
    /// <summary>
    /// The last spawned note, kept so the next one can be linked to it; it is null only before the
    /// first spawn, which is why that note alone starts with isFirst set.
    /// </summary>
    Note prev = null;
    public float beatLength = 1f;
    public float timeToCross = 2f;

    List<char> notes = new List<char> { '1', '2', '3', '4' };

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(spawnNotes());

        UpdateInstructionText();
    }

    void UpdateInstructionText()
    {
        SetInstructionText("Use number keys to break the firewall!\nNotes hit: " + notesDone + "/" + notesToHit);
    }

    /// <summary>
    /// Unboxing needs exact types: beatLength and timeToCross must be stored as boxed float and
    /// notesToHit as boxed int, since a boxed double or a missing key throws.
    /// </summary>
    public override void SetSettings(Dictionary<string, object> values)
    {
        beatLength = (float)values["beatLength"];
        timeToCross = (float)values["timeToCross"];
        notesToHit = (int)values["notesToHit"];
    }

    // Update is called once per frame
    void Update()
    {
        if(!done)
        {
            if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                StartCoroutine(DisplayHelpText());
            }
        }
    }

    public void Missed(Note n)
    {
        Debug.Log("MISSED!");
        SFX.play("error", 0.5f);
    }

    public void Hit(Note n)
    {
        Debug.Log("HIT!");
        notesDone++;

        n.GetComponent<SpriteRenderer>().color = new Color(38f/255,184f/255,43f/255);
        n.transform.localScale = new Vector3(1.1f, 1.1f, 1);

        UpdateInstructionText();
        // This uses equality rather than >=, so the callback fires once, on the hit that reaches
        // the target; later hits only raise the counter.
        if(notesDone == notesToHit)
        {
            doneCallback(true);
        }
    }

    IEnumerator spawnNotes()
    {
        while(!done)
        {
            var o = Instantiate(noteTemplate);
            o.transform.parent = transform;
            o.character = notes[Random.Range(0, notes.Count)];
            o.parent = this;

            if(prev != null)
            {
                prev.next = o;
            }
            else o.isFirst = true;
            prev = o;

            yield return new WaitForSeconds(beatLength);
        }
    }

    public override void StopMinigame()
    {
        foreach(var note in GetComponentsInChildren<Note>())
        {
            Destroy(note);
        }
        done = true;
    }

    IEnumerator DisplayHelpText()
    {
        helpText.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        helpText.SetActive(false);
    }
}
