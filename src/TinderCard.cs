/*
 * A swipe card that fills in its picture, name and description, then waits for one choice: left
 * skips and right marks a scam. The card shifts 50 units that way and, 0.2 seconds later, reports
 * whether the choice matched canBePhished before destroying itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TMPro;

public class TinderCard : MonoBehaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI descriptionText;
    public SpriteRenderer picture;

    public string name;
    public string description;
    public Texture2D face;

    public bool canBePhished;

    public System.Action<bool> doneCallback;

    public Bounds skipBounds;
    public Bounds scamBounds;

    bool moving;
    bool movedToScam;

    float time;

    // Start is called before the first frame update
    void Start()
    {
        // Uses the 100 by 100 pixel region at the texture's lower-left corner, pivoted at its
        // centre.
        var s = Sprite.Create(face, new Rect(0f, 0f, 100, 100), new Vector2(0.5f, 0.5f));
        picture.sprite = s;
        Debug.Log(s);
        Debug.Log(picture);
        nameText.text = name;
        descriptionText.text = description;

    }

    // Update is called once per frame
    void Update()
    {
        if(!moving)
        {
            Vector3 mousePos = Input.mousePosition;
            var worldPos = (Vector2) Camera.main.ScreenToWorldPoint(mousePos);

            // && binds tighter than ||, so the arrow key counts anywhere while a click counts only
            // inside the bounds. The Vector2 point becomes z 0, so the bounds must span z 0.
            if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetMouseButtonDown(0) && skipBounds.Contains(worldPos))
            {
                moving = true;
                movedToScam = false;
                transform.Translate(50f*((movedToScam) ? 1 : -1), 0, 0);
                StartCoroutine(waitForMove());
            }
            if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetMouseButtonDown(0) && scamBounds.Contains(worldPos))
            {
                moving = true;
                movedToScam = true;
                transform.Translate(50f*((movedToScam) ? 1 : -1), 0, 0);
                StartCoroutine(waitForMove());
            }
        }
    }
    IEnumerator waitForMove()
    {
        yield return new WaitForSeconds(0.2f);
        // True means a correct call: a phishable card swiped right, or a safe card swiped left.
        doneCallback(canBePhished == movedToScam);
        Destroy(gameObject);
    }
}
