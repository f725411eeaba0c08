/*
 * Patrols an enemy left and right and drops a spawned object from time to time. Update drives the
 * body at moveVelocity, and ChangerMove turns it around where the floor ahead ends. From 3 s after
 * Start and every 8 s after that, Thadoi halts it for 0.7 s, plays hamom, and spawns PrefabDoi2
 * when moving right or PrefabDoi1 otherwise at point. StopMove freezes the patrol, and Cancel ends
 * the spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EmnemyThadoi : MonoBehaviour
{
    bool dichuyen=true;
    public bool isquay = true;
    public Transform start;
    public Transform end;
    private bool colision;
    public float speed;
    public float moveVelocity;
    private Rigidbody2D rb;
    Animator anim;
    public GameObject PrefabDoi1;
    public GameObject PrefabDoi2;
    public Transform point;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        InvokeRepeating("Thadoi", 3f, 8f);
        isquay = false;
        dichuyen = true;
    }
    public void Cancel()
    {
        CancelInvoke("Thadoi");
    }
    public void StopMove()
    {
        dichuyen = false;
        rb.velocity = new Vector2(0, 0);
    }
    private void Update()
    {
        if (isquay == true)
        {
            transform.Rotate(new Vector3(0, 0, 180) * Time.deltaTime);
        }
        if (dichuyen == true)
        {
            rb.velocity = new Vector2(moveVelocity, GetComponent<Rigidbody2D>().velocity.y);
            ChangerMove();
        }
    }
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.7f);
        // Resumes the patrol even after StopMove, so a stopped enemy walks again after the next
        // Thadoi unless Cancel was called.
        dichuyen = true;
        anim.SetBool("hamom", false);
    }
    void Thadoi()
    {
        dichuyen = false;
        StartCoroutine("Delay");
        anim.SetBool("hamom", true);
        if (moveVelocity > 0)
        {
            Instantiate(PrefabDoi2, point.position, point.rotation);
        }
        else
        {
            Instantiate(PrefabDoi1, point.position, point.rotation);
        }
    }
    void ChangerMove()
    {
        // A linecast from start to end that misses Nen means there is no floor ahead, so scale and
        // velocity flip. If moveVelocity is neither speed nor -speed, the first turn sets it to
        // speed.
        colision = Physics2D.Linecast(start.position, end.position, 1 << LayerMask.NameToLayer("Nen"));

        if (colision == false)
        {
            Vector3 temScale = transform.localScale;
            if (moveVelocity == speed)
            {
                temScale.x = -1f;
                moveVelocity = -speed;
                transform.localScale = temScale;
            }
            else
            {
                temScale.x = 1f;
                moveVelocity = speed;
                transform.localScale = temScale;
            }
        }
    }
}
