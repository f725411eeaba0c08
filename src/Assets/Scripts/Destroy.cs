/*
 * Trigger zone that replaces each object tagged emnemy1, emnemythadoi or emnemyphidao with an
 * instance of PrefabEmnemyDestroy at its position.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public GameObject PrefabEmnemyDestroy;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "emnemy1"|| other.gameObject.tag == "emnemythadoi" || other.gameObject.tag == "emnemyphidao")
        {
            Instantiate(PrefabEmnemyDestroy, other.gameObject.transform.position, Quaternion.identity);
            Destroy(other.gameObject);
        }
    }
}
