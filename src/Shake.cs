using UnityEngine;

public class Shake : MonoBehaviour
{
    public static Shake instance;
    
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    public float shaking = 0f;

    // Update is called once per frame
    void Update()
    {
        if (shaking > 0)
        {
            // The position is set, not offset. Each frame the object jumps to a random point
            // within 2 units of the origin.
            transform.position = Random.insideUnitCircle * 2;
            shaking -= Time.deltaTime;
        }
        else shaking = 0;
    }
}
