/*
 * Any object touching this one, by collision or by trigger, is destroyed, except the player. The
 * player is left in place, and ControlPlayer.instance.DiePlayer is called instead.
 */
using UnityEngine;

public class DestroyEveryone : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "player")
        {
            ControlPlayer.instance.DiePlayer();
        }
        else
        {
            Destroy(coll.gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "player")
        {
            ControlPlayer.instance.DiePlayer();
        }
        else
        {
            Destroy(other.gameObject);
        }
    }
}
