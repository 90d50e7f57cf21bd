/*
 * Moves a sprite right at 66 units per second, while a looping coroutine resets it to x 195 at a
 * random height of 85 to 279, every 10 to 29 whole seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fish : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(doFish());
    }

    void Update()
    {
        transform.Translate(new Vector3(66 * Time.deltaTime, 0));
    }

    IEnumerator doFish()
    {
        while(true)
        {
            transform.localPosition = new Vector3(195, Random.Range(85, 280), 0);
            yield return new WaitForSeconds(Random.Range(10, 30));
        }
        
    }
}
