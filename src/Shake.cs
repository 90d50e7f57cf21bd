using UnityEngine;

public class Shake : MonoBehaviour
{
    public static Shake instance;
    Vector3 rest;
    
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        rest = transform.position;
    }

    public float shaking = 0f;

    // Update is called once per frame
    void Update()
    {
        if (shaking > 0)
        {
            // Each frame the object jumps to a random point within 2 units of where it rests,
            // and goes back there once the shake ends.
            transform.position = rest + (Vector3)(Random.insideUnitCircle * 2);
            shaking -= Time.deltaTime;
            if(shaking <= 0) transform.position = rest;
        }
        else shaking = 0;
    }
}
