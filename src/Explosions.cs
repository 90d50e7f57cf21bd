using System.Collections;
using UnityEngine;

public class Explosions : MonoBehaviour
{
    public Sprite explosion;
    public Sprite smallExplosion;
    public bool onlySmall = false;
    public float time = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        // The callers set onlySmall and time after Instantiate, so both are read here.
        GetComponent<SpriteRenderer>().sprite = onlySmall ? smallExplosion : explosion;
        StartCoroutine(remove());
    }

    IEnumerator remove()
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
