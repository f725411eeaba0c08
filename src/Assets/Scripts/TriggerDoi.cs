/*
 * When a trigger touches an object tagged duoi or dalan, spawns Vuno at this object's pose and
 * deactivates this object.
 */
using UnityEngine;

public class TriggerDoi : MonoBehaviour
{
    public GameObject Vuno;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "duoi"||other.gameObject.tag == "dalan")
        {
            Instantiate(Vuno, transform.position, transform.rotation);
            gameObject.SetActive(false);
        }
    }
}
