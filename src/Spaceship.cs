/*
 * An enemy that bounces between x -220 and 220, fires a downward rocket every firingCooldown
 * seconds, and each frame checks every submarine rocket against its sprite bounds. A touching
 * rocket calls spaceshipHit, is destroyed and leaves a small explosion; the first hit also starts
 * a blinking spell. Once alive is cleared, the ship shakes in place while explosions spawn without
 * end; stopped freezes movement, collisions and firing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spaceship : MonoBehaviour
{
    public float speed = 100;
    public float firingCooldown = 3f;
    public float hitCooldown = 1f;
    public float flashingCooldown = 1f;
    bool canFire;

    public Rocket rocketTemplate;
    public Explosions explosionsTemplate;

    bool hit = false;
    bool flashing = false;

    bool left = true;

    public bool alive = true;

    SpriteRenderer spr;

    bool dying = false;

    public bool stopped = false;

    Vector3 deathLocation;

    public System.Action spaceshipHit;


    // Start is called before the first frame update
    void Start()
    {
        spr = GetComponent<SpriteRenderer>();
        StartCoroutine(fire());
    }

    // Update is called once per frame
    void Update()
    {
        if(alive)
        {
            if(!stopped)
            {
                // Direction flips only after x passes a bound, so the ship overshoots by up to one
                // frame's step before turning back.
                if(left && transform.localPosition.x < -220)
                {
                    left = false;
                } else if (!left && transform.localPosition.x > 220)
                {
                    left = true;
                }

                if(left)
                {
                    transform.Translate(Vector3.left * speed * Time.deltaTime);
                }
                else if (!left)
                {
                    transform.Translate(Vector3.right * speed * Time.deltaTime);
                }

                foreach(Rocket r in FindObjectsOfType<Rocket>())
                {
                    if(r.fromSub)
                    {
                        if(r.spr.bounds.Intersects(spr.bounds))
                        {
                            // spaceshipHit runs for every touching rocket, even while hit is set;
                            // it must be assigned before the first collision or the call throws.
                            spaceshipHit();
                            // With the defaults the ship blinks for hitCooldown (1 second), then
                            // cannot start a new blink for flashingCooldown (1 second more), 2
                            // seconds in all.
                            if(!hit)
                            {
                                hit = true;
                                flashing = true;
                                StartCoroutine(cooldownHit());
                                StartCoroutine(hitFlash());
                            }

                            Explosions e = Instantiate(explosionsTemplate);
                            // The explosion sits at the rocket's x on the ship's line, shifted by
                            // up to 10 units.
                            e.transform.position = new Vector3(r.transform.position.x, transform.position.y, 0) + (Vector3)Random.insideUnitCircle*10;
                            e.transform.parent = transform.parent;
                            e.onlySmall = true;
                            Destroy(r.gameObject);
                            SFX.play("damage", 0.3f);
                        }
                    }
                }
            }
        }
        else
        {
            if(!dying)
            {
                // dying makes the explosion coroutine start only once and fixes the point the ship
                // shakes around.
                dying = true;
                deathLocation = transform.position;
                StartCoroutine(explodes());
            }
            else
            {
                // Each frame, x shifts randomly to between 5 units left and 5 units right of the
                // death point.
                transform.position = new Vector3(deathLocation.x + Random.value*10 - 5, deathLocation.y, 0);
            }
        }
    }

    public static Vector3 RandomPointInBounds(Bounds bounds) {
    return new Vector3(
        Random.Range(bounds.min.x, bounds.max.x),
        Random.Range(bounds.min.y, bounds.max.y),
        Random.Range(bounds.min.z, bounds.max.z)
    );
}

    IEnumerator explodes()
    {
        while(true)
        {
            Explosions e = Instantiate(explosionsTemplate);
            e.transform.position = RandomPointInBounds(spr.bounds);
            e.transform.parent = transform.parent;
            e.time = Random.Range(0.1f, 0.3f);
            yield return new WaitForSeconds(Random.Range(0.05f, 0.25f));
        }
    }

    IEnumerator fire()
    {
        // The loop condition is checked only after each wait, so stopping or dying ends firing
        // without another shot.
        yield return new WaitForSeconds(firingCooldown);
        while(alive && !stopped)
        {
            Rocket r = Instantiate(rocketTemplate);
            r.transform.parent = transform.parent;
            r.gameObject.transform.position = transform.position;

            // This is set right after Instantiate, before the rocket's Start runs, so the rocket
            // is flipped and moves down.
            r.fromSub = false;
            SFX.play("alien_rocket", 0.1f);

            yield return new WaitForSeconds(firingCooldown);
        }
    }

    IEnumerator cooldownHit()
    {
        yield return new WaitForSeconds(hitCooldown);
        flashing = false;
        yield return new WaitForSeconds(flashingCooldown);
        hit = false;
    }

    IEnumerator hitFlash()
    {
        // flashing is read only after a full off-on cycle, so the loop ends with the sprite
        // visible.
        while(flashing)
        {
            spr.enabled = false;
            yield return new WaitForSeconds(0.1f);
            spr.enabled = true;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
