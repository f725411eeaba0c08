/*
 * Acts as a spring. When the player lands on it from above, it plays its animation and becomes
 * passable; 0.15 s later it pushes the player with a force of (160, 1280), and 0.1 s after that it
 * turns solid again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Loxo : MonoBehaviour
{


    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "player")
        {
            if (coll.gameObject.transform.position.y > transform.position.y)
            {
                GetComponent<Animator>().SetTrigger("Loxo");
                GetComponent<BoxCollider2D>().isTrigger=true;
                StartCoroutine(Delay(coll.gameObject));
            }
        }
    }

    IEnumerator Delay(GameObject obj)
    {
        yield return new WaitForSeconds(0.15f);
        obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(1f, 8f) * 160f);
        yield return new WaitForSeconds(0.1f);
        GetComponent<BoxCollider2D>().isTrigger=false;
    }

}
