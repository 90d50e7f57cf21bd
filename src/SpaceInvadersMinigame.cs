using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceInvadersMinigame : Minigame
{
    public Submarine submarine;
    public Spaceship spaceship;
    public GameObject helpText;

    // Start is called before the first frame update
    void Start()
    {
        // The handler is assigned in Start, and the spaceship calls it on every rocket hit.
        spaceship.spaceshipHit = SpaceshipHit;
        UpdateInstructionText();
        Computer.instance.PlayFastMusic();
    }

    // Update is called once per frame
    void Update()
    {
        // help text
        if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            StartCoroutine(DisplayHelpText());
        }
    }

    void UpdateInstructionText()
    {
        SetInstructionText("Destroy the aliens!\nArrow keys: Move\nSpace bar: Shoot");
    }

    public override void StopMinigame()
    {
        // Both ships freeze in place and are not destroyed.
        submarine.done = true;
        spaceship.stopped = true;
    }

    void SpaceshipHit()
    {
        // A hit counts as a win only in the last 20% of the time. For example, with 10 s in total
        // at most 2 s may be left.
        if(Computer.instance.minigameTimeLeft/Computer.instance.minigameTimeTotal < 0.2f)
        {
            doneCallback(true);

            // go ahead and kill the spaceship if you want
            spaceship.alive = false;
        }
    }

    IEnumerator DisplayHelpText()
    {
        helpText.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        helpText.SetActive(false);
    }
}
