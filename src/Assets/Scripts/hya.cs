/*
 * Shows child 0 and enables its BoxCollider2D while a "datest"-tagged collider stays inside this
 * trigger. It hides them again when any collider leaves, whatever that collider's tag.
 */
using UnityEngine;

public class hya : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Child 0 starts hidden until a "datest" object is inside.
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(0).gameObject.GetComponent<BoxCollider2D>().enabled = false;
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "datest")
        {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).gameObject.GetComponent<BoxCollider2D>().enabled = true;

        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(0).gameObject.GetComponent<BoxCollider2D>().enabled = false;
    }

}
