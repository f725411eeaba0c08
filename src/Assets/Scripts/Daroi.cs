/*
 * Makes a platform fall: while the player stays in its trigger, Update adds up time, and once that
 * reaches timerdelay the body turns dynamic and its collider becomes a trigger, so it drops;
 * leaving resets the count, and touching a destroy-tagged object removes the platform.
 */
using UnityEngine;

public class Daroi : MonoBehaviour
{
    public bool istren;
    float timercount;
    public float timerdelay;
    void Start()
    {
        istren = false;
        GetComponent<Rigidbody2D>().isKinematic = true;
    }

    void Update()
    {
        if (istren)
        {
            timercount += Time.deltaTime;
            if (timercount >= timerdelay)
            {
                timercount = 0;
                GetComponent<Rigidbody2D>().isKinematic = false;
                GetComponent<BoxCollider2D>().isTrigger = true;
            }
        }
        else
        {
            timercount = 0;
        }

    }
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "player")
        {
            istren = true;
        } 
        if (other.gameObject.tag == "destroy")
        {
            Destroy(gameObject);
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "player")
        {
            istren = false;
        }
    }
}
