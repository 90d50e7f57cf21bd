/*
 * Falls down one of four lanes chosen by character and tells its GuitarHeroMinigame whether it was
 * hit or missed. It moves 375 units every timeToCross seconds; its key counts as a hit only while
 * y is between -136 and -36, and passing -136 is a miss. Once resolved, it hands the isFirst flag
 * to next at the end of the frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Note : MonoBehaviour
{
    public char character;
    public GuitarHeroMinigame parent;
    public Sprite splatSprite;

    bool done = false;

    // Start is called before the first frame update
    void Start()
    {
        this.GetComponent<SpriteRenderer>().size = new Vector2(49, 48);
        float posX = 0;
        // Any character other than '1' to '4' leaves the note in the centre lane at x 0.
        switch(character)
        {
            case '1':
                posX = -185;
                break;
            case '2':
                posX = -65;
                break;
            case '3':
                posX = 65;
                break;
            case '4':
                posX = 185;
                break;
        }
        transform.localPosition = new Vector3(posX, 211, 0);
    }

    public bool isFirst = false;
    public Note next;

    // Update is called once per frame
    void Update()
    {
        bool keyHit = false;
        
        // Example: timeToCross 2 gives 187.5 units per second, so the 100-unit hit window lasts
        // about 0.53 seconds.
        transform.localPosition -= new Vector3(0, Time.deltaTime/parent.timeToCross*375, 0);
        var y = transform.localPosition.y;

        if(y <= -211)
        {
            Destroy(gameObject);
        }

        if(!done)
        {
            // The miss test comes first, so a note past -136 can no longer be hit.
            if(y <= -136)
            {
                StartCoroutine(Done(true));
            } else if (y <= -36)
            {
                KeyCode code = 0;
                switch(character)
                {
                    case '1':
                        code = KeyCode.Alpha1;
                        break;
                    case '2':
                        code = KeyCode.Alpha2;
                        break;
                    case '3':
                        code = KeyCode.Alpha3;
                        break;
                    case '4':
                        code = KeyCode.Alpha4;
                        break;
                }
                if(Input.GetKeyDown(code))
                {
                    keyHit = true;
                    StartCoroutine(Done(false));
                    SFX.play("gh" + character, 0.5f);
                }
            }

            // Only the note flagged isFirst applies this check: a number key pressed outside its
            // window, or the wrong key inside it, counts as a miss.
            if(isFirst && !done && !keyHit)
            {
                if(Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Alpha4))
                {
                    StartCoroutine(Done(true));
                }
            }
        }
    }

    IEnumerator Done(bool missed)
    {
        done = true;
        if(missed)
        {
            parent.Missed(this);
            GetComponent<SpriteRenderer>().color = new Color(237f/255,157f/255,71f/255);
        } else
        {
            parent.Hit(this);
            GetComponent<SpriteRenderer>().color = new Color(38f/255,184f/255,43f/255);
            GetComponent<SpriteRenderer>().sprite = splatSprite;
            transform.localScale = new Vector3(2, 2, 1);
        }


        // Waiting until the end of the frame keeps the next note from reading this same key press
        // as a stray one in the frame it becomes first.
        yield return new WaitForEndOfFrame();
        if(next != null)
        {
            next.isFirst = true;
        }
    }
}
