/*
 * Plays a queue of lines typewriter style, one character every 0.03 seconds, with a quiet beep for
 * each non-whitespace character. With waitForInput, a key press shows the whole line and the next
 * press moves on; otherwise the next line starts ttl seconds after typing ends. SetValues must run
 * before the object is enabled, because OnEnable starts the first line and an empty queue calls
 * doneCallback at once.
 */
using UnityEngine;

using System;
using TMPro;
using System.Collections;
using System.Collections.Generic;

public class RobotTalk : MonoBehaviour
{
    public TextMeshProUGUI textbox;
    Action doneCallback;
    List<string> allTexts;
    string text;
    int charsShown = 0;
    bool done = false;
    bool waitForInput = false;
    bool sound = true;
    float ttl = 1;
    void OnEnable()
    {
        Next();
    }

    void Next()
    {
        if(allTexts.Count == 0)
        {
            doneCallback();
            return;
        }

        textbox.text = "";
        text = allTexts[0];
        
        allTexts.RemoveAt(0);
        done = false;
        charsShown = 0;
        StartCoroutine(Type());
    }

    void Update()
    {
        if(!waitForInput) return;

        if(Input.anyKeyDown)
        {
            // Setting done ends the Type loop at its next step, and with waitForInput set, Type
            // then does not advance by itself.
            if(!done)
            {
                textbox.text = text;
                done = true;
            } else
            {
                Next();
            }
        }
    }

    IEnumerator Type()
    {
        while(!done && charsShown < text.Length)
        {
            if(sound && !Char.IsWhiteSpace(text[charsShown])) SFX.play("beep", 0.01f);
            charsShown++;
            
            textbox.text = text.Substring(0, charsShown);

            yield return new WaitForSeconds(0.03f);
        }
        done = true;
        if(!waitForInput)
        {
            yield return new WaitForSeconds(ttl);
            Next();
        }
    }

    public void SetValues(string[] text, Action doneCallback, bool waitForInput, bool sound = true, float ttl = 1)
    {
        this.allTexts = new List<string>(text);
        this.doneCallback = doneCallback;
        this.waitForInput = waitForInput;
        this.sound = sound;
        this.ttl = ttl;
    }
}
