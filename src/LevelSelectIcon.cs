/*
 * Shows a Mission label for its id and acts on a double click: a first left click inside its box
 * arms it for one second, and a second click within that time calls selectedCallback with the id.
 * SetValues must run before Start for the label and before any second click, since a null callback
 * throws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LevelSelectIcon : MonoBehaviour
{
    
    public TextMeshProUGUI iconText;
    public GameObject icon;
    public int width = 32;
    public int height = 32;
    public Sprite complete;
    public Sprite incomplete;

    int id;

    System.Action<int> selectedCallback;

    bool selected = false;

    void Start()
    {
        iconText.text = "Mission" + id + ".exe";
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 mousePos = Input.mousePosition;
        var worldPos = (Vector2) Camera.main.ScreenToWorldPoint(mousePos);
        // The box is centred on the icon in world units; width/2 is integer division, so a width
        // of 33 gives a box from x-16 to x+17.
        var rect = new Rect(transform.position.x - this.width/2, transform.position.y - this.height/2, width, height);
        if(rect.Contains(worldPos) && Input.GetMouseButtonDown(0))
        {
            if(selected)
            {
                selectedCallback(id);
            }
            else
            {
                selected = true;
                StartCoroutine(selectedClear());
            }
        }
    }

    IEnumerator selectedClear()
    {
        yield return new WaitForSeconds(1);
        selected = false;
    }

    public void SetValues(int id, System.Action<int> selectedCallback)
    {
        this.id = id;
        this.selectedCallback = selectedCallback;
    }

    public void setComplete(bool value)
    {
        var sprRenderer = icon.GetComponent<SpriteRenderer>();
        if (value)
        {
            sprRenderer.sprite = complete;
        } else
        {
            sprRenderer.sprite = incomplete;
        }
    }
}
