/*
 * Destroys its own object, after removing it from the Emnemyphidao.instance.Dandabay list, when a
 * trigger touches an object tagged datest, gachxi or gachroivo.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dabay : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "datest"||other.gameObject.tag == "gachxi"||other.gameObject.tag == "gachroivo")
        {
            // The entry is removed before Destroy so the shared list never holds a destroyed
            // object.
            Emnemyphidao.instance.Dandabay.Remove(gameObject);
            Destroy(gameObject);
        }
    }
    void Wrap()
    {
        if (transform.position.x > 0)
        {
            transform.position = new Vector2(-(transform.position.x - 0.5f), transform.position.y);
        }
        else
        {
            transform.position = new Vector2(-(transform.position.x + 0.5f), transform.position.y);
        }
    }
}
