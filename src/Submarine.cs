/*
 * A player craft moved by the arrow keys, with left taking priority, that fires an upward rocket
 * on Space at most once per firingCooldown seconds. Each frame it tests every alien rocket against
 * its sprite bounds. A touch destroys the rocket, leaves a small explosion, shakes the screen for
 * half a second, and freezes control for hitCooldown seconds while the sprite blinks. Setting done
 * stops all of it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Submarine : MonoBehaviour
{
    bool hit = false;
    public bool done = false;
    public float speed = 100;
    public float firingCooldown = 0.2f;
    public float hitCooldown = 1f;
    bool canFire = true;

    public Rocket rocketTemplate;
    public Explosions explosionsTemplate;

    SpriteRenderer spr;

    // Start is called before the first frame update
    void Start()
    {
        spr = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // While hit is set, movement, firing and collision checks all pause, so only rockets
        // touching in the same frame count toward one hit.
        if(!done && !hit)
        {
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                transform.Translate(Vector3.left * speed * Time.deltaTime);
                spr.flipX = false;
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                transform.Translate(Vector3.right * speed * Time.deltaTime);
                spr.flipX = true;
            }

            if(Input.GetKey(KeyCode.Space) && canFire)
            {
                // canFire is cleared before spawning; with the 0.2 second default, holding Space
                // fires about five rockets a second.
                canFire = false;

                Rocket r = Instantiate(rocketTemplate);
                r.transform.parent = transform.parent;
                r.gameObject.transform.position = transform.position;

                // This is set before the rocket's Start runs, so the rocket keeps its normal scale
                // and moves up.
                r.fromSub = true;

                StartCoroutine(cooldownFire());
            }

            foreach(Rocket r in FindObjectsOfType<Rocket>())
            {
                if(!r.fromSub)
                {
                    if(r.spr.bounds.Intersects(spr.bounds))
                    {
                        hit = true;
                        StartCoroutine(cooldownHit());
                        StartCoroutine(hitFlash());

                        Explosions e = Instantiate(explosionsTemplate);
                        e.transform.position = new Vector3(r.transform.position.x, transform.position.y, 0) + (Vector3)Random.insideUnitCircle*10;
                        e.transform.parent = transform.parent;
                        e.onlySmall = true;
                        Destroy(r.gameObject);
                        SFX.play("damage", 0.4f);
                        Shake.instance.shaking = 0.5f;
                    }
                }
            }
        }
    }

    IEnumerator cooldownFire()
    {
        yield return new WaitForSeconds(firingCooldown);
        canFire = true;
    }

    IEnumerator cooldownHit()
    {
        yield return new WaitForSeconds(hitCooldown);
        hit = false;
    }

    IEnumerator hitFlash()
    {
        // hit is read only after a full off-on cycle, so the loop ends with the sprite shown.
        while(hit)
        {
            spr.enabled = false;
            yield return new WaitForSeconds(0.1f);
            spr.enabled = true;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
