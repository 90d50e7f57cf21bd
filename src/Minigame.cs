using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Base class for minigames that have settings and can be stopped.
/// </summary>
public abstract class Minigame : MonoBehaviour
{
    /// <summary>
    /// Subclasses call this with true on success, so it must be set through SetDoneCallback before
    /// they report.
    /// </summary>
    protected Action<bool> doneCallback;
    /// <summary>
    /// Subclasses call this from Start, so it must be assigned before their first frame.
    /// </summary>
    protected Action<string> SetInstructionText;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetDoneCallback(Action<bool> done)
    {
        doneCallback = done;
    }

    public void SetSetInstructionText(Action<string> f)
    {
        SetInstructionText = f;
    }

    /// <summary>
    /// By default settings are ignored. Subclasses read their own keys.
    /// </summary>
    public virtual void SetSettings(Dictionary<string, object> values)
    {

    }

    /// <summary>
    /// Stops the minigame.
    /// </summary>
    public abstract void StopMinigame();
}
