using UnityEngine;

public class Rocket : MonoBehaviour
{
    public float rocketSpeed = 375f;
    public bool fromSub = false;
    public SpriteRenderer spr;

    private void OnEnable()
    {
        // Submarine and Spaceship read spr for their collision checks, so it is fetched on enable.
        spr = GetComponentInChildren<SpriteRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (!fromSub)
        {
            // Rockets not fired by the sub are flipped vertically so they face downwards.
            transform.localScale = new Vector3(1, -1, 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        var t = fromSub ? Vector3.up : Vector3.down;
        
        transform.Translate(t * rocketSpeed * Time.deltaTime);
    }

    void OnBecameInvisible()
    {
        // A rocket is removed once no camera renders it.
        Destroy(gameObject);
    }
}
