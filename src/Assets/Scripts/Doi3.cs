using UnityEngine;

public class Doi3 : MonoBehaviour
{
    public float x;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Local-space drift: x per second sideways, 0.5 per second downward.
        transform.Translate(x * Time.deltaTime, -0.5f*Time.deltaTime, 0);

    }
}
