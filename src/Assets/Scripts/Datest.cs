/*
 * Drives a pushable circular block. Each physics step it wraps across the horizontal bounds from
 * Soman.instance, casts short rays for walls, the player and the floor beneath, and switches
 * between a kinematic resting state and a falling dynamic body. While the player leans on it in
 * the isday state, it shifts 0.96 units away after a delay and carries the player as a child. When
 * another script sets a slide flag, it slides 0.13 units per step until something blocks it. Its
 * trigger and collision callbacks kill the player, squash or fling enemies, and line up stacked
 * blocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Datest : MonoBehaviour
{
    /// <summary>
    /// True while either player ray touches the player layer; recomputed every physics step.
    /// </summary>
    public bool isstart;
    /// <summary>
    /// False while any side ray hits Nen, Daquy or Ground; blocks both pushing and sliding.
    /// </summary>
    public bool cam = true;
    /// <summary>
    /// True once the block rests kinematically on Nen; false while it falls as a dynamic body.
    /// </summary>
    public bool stoptranslate = true;
    /// <summary>
    /// Seconds of player contact while pushing is allowed; reset when any condition fails or a push
    /// starts.
    /// </summary>
    float counttimer;
    /// <summary>
    /// Cleared while touching another datest block, so a block resting on a stack does not crush
    /// the player.
    /// </summary>
    bool chet = true;
    /// <summary>
    /// Gates stack alignment; cleared on contact with another datest block and set again 0.2 s
    /// after they separate.
    /// </summary>
    public bool ymotlan = true;
    Rigidbody2D rb;
    public Transform pointtrai;
    public Transform pointphai;
    public Transform traitriger;
    public Transform phaitriger;
    public Transform playerlerp;
    public Transform playerright;
    public Transform daquytrai;
    public Transform daquyphai;
    public Transform gachtrai;
    public Transform gachphai;
    /// <summary>
    /// Direction of the last slide (true for left); it picks which downward ray decides whether the
    /// block is supported.
    /// </summary>
    bool trai;
    bool trigertrai;
    /// <summary>
    /// Set from outside to start a continuous slide; cleared here when a side ray hits or support
    /// is lost.
    /// </summary>
    public bool islientucsangtrai;
    public bool islientucsangphai;
    public GameObject Node;
    /// <summary>
    /// Asks OnTriggerStay2D to parent the player on its next call, so the player rides along with
    /// the push.
    /// </summary>
    bool isghep;
    float timerdelay = 0.8f;
    /// <summary>
    /// Set by OnTriggerStay2D: lerp when the player is left of the block, right when the player is
    /// to its right.
    /// </summary>
    public bool lerp, right;
    Vector2 toado;
    void Start()
    {
        cam = true;
        ymotlan = true;
        stoptranslate = true;
        rb = GetComponent<Rigidbody2D>();
    }
    /// <summary>
    /// After 0.3 s, returns the block to its solid, kinematic resting state. FixedUpdate starts one
    /// of these on every step the supporting ray hits.
    /// </summary>
    IEnumerator Delayvacham()
    {
        yield return new WaitForSeconds(0.3f);
        rb.isKinematic = true;
        GetComponent<CircleCollider2D>().isTrigger = false;
        stoptranslate = true;
    }
    /// <summary>
    /// All rays are cast first, so cam, isstart and the support state are current when the push and
    /// slide logic below reads them.
    /// </summary>
    void FixedUpdate()
    {
        // Outside the playfield bounds, the block is mirrored to the other side.
        if (transform.position.x < Soman.instance.xtrai || transform.position.x > Soman.instance.xphai)
        {
            Wrap();
        }
        // Upward velocity is zeroed so knocks from other bodies never lift the block.
        if (rb.velocity.y > 0)
        {
            rb.velocity = new Vector2(rb.velocity.x, 0);
        }
        //phia trai vs phai
        Vector3 dirgachtrai = transform.TransformDirection(Vector2.left) * 0.05f;
        // Each ray runs 0.05 units from a child point and is masked to one layer. The distance
        // argument limits the cast, not the length of the direction vector.
        RaycastHit2D hitgachtrai = Physics2D.Raycast(gachtrai.position, dirgachtrai, 0.05f, 1 << LayerMask.NameToLayer("Nen"));
        Vector3 dirgachphai = transform.TransformDirection(Vector2.right) * 0.05f;
        RaycastHit2D hitgachphai = Physics2D.Raycast(gachphai.position, dirgachphai, 0.05f, 1 << LayerMask.NameToLayer("Nen"));
        Vector3 dirdaquytrai = transform.TransformDirection(Vector2.left) * 0.05f;
        RaycastHit2D hitdaquytrai = Physics2D.Raycast(daquytrai.position, dirdaquytrai, 0.05f, 1 << LayerMask.NameToLayer("Daquy"));
        Vector3 dirdaquyphai = transform.TransformDirection(Vector2.right) * 0.05f;
        RaycastHit2D hitdaquyphai = Physics2D.Raycast(daquyphai.position, dirdaquyphai, 0.05f, 1 << LayerMask.NameToLayer("Daquy"));
        Vector3 dirtrai = transform.TransformDirection(Vector2.left) * 0.05f;
        RaycastHit2D hittrai = Physics2D.Raycast(traitriger.position, dirtrai, 0.05f, 1 << LayerMask.NameToLayer("Ground"));
        Debug.DrawRay(traitriger.position, dirtrai, Color.red);
        Vector3 dirphai = transform.TransformDirection(Vector2.right) * 0.05f;
        RaycastHit2D hitphai = Physics2D.Raycast(phaitriger.position, dirphai, 0.05f, 1 << LayerMask.NameToLayer("Ground"));
        Debug.DrawRay(phaitriger.position, dirphai, Color.red);
        Vector3 dirplayerlerp = transform.TransformDirection(Vector2.left) * 0.05f;
        RaycastHit2D hitplayerlerp = Physics2D.Raycast(playerlerp.position, dirplayerlerp, 0.05f, 1 << LayerMask.NameToLayer("player"));
        Vector3 dirplayerright = transform.TransformDirection(Vector2.right) * 0.05f;
        RaycastHit2D hitplayerright = Physics2D.Raycast(playerright.position, dirplayerright, 0.05f, 1 << LayerMask.NameToLayer("player"));
        // Any side obstacle (Nen, Daquy or Ground) ends a slide at once and disables pushing for
        // this step.
        if (hittrai.collider || hitphai.collider || hitdaquytrai.collider || hitdaquyphai.collider || hitgachtrai.collider || hitgachphai.collider)
        {
            cam = false;
            islientucsangphai = false;
            islientucsangtrai = false;
        }
        else
        {
            cam = true;
        }
        if (hitplayerlerp.collider || hitplayerright.collider)
        {
            isstart = true;
        }
        else
        {
            isstart = false;
        }
        // Downward 0.03-unit rays against Nen under each side point check that the block still has
        // floor beneath it.
        Vector3 dirvachamphai = transform.TransformDirection(Vector2.down) * 0.03f;
        RaycastHit2D vachamphai = Physics2D.Raycast(pointphai.position, dirvachamphai, 0.03f, 1 << LayerMask.NameToLayer("Nen"));
        Vector3 dirvachamtrai = transform.TransformDirection(Vector2.down) * 0.03f;
        RaycastHit2D vachamtrai = Physics2D.Raycast(pointtrai.position, dirvachamtrai, 0.03f, 1 << LayerMask.NameToLayer("Nen"));
        // Before any left slide, pointtrai decides support; after a left slide, pointphai does.
        // With no floor the block turns non-kinematic and solid so gravity drops it, and any slide
        // ends.
        if (!trai)
        {
            if (!vachamtrai.collider)
            {
                stoptranslate = false;
                GetComponent<CircleCollider2D>().isTrigger = false;
                rb.isKinematic = false;
                islientucsangphai = false;
                islientucsangtrai = false;
            }
            else
            {
                // Each of these coroutines restores the resting state 0.3 s after it starts.
                StartCoroutine("Delayvacham");
            }
        }
        if (trai)
        {
            if (!vachamphai.collider)
            {
                stoptranslate = false;
                GetComponent<CircleCollider2D>().isTrigger = false;
                rb.isKinematic = false;
                islientucsangphai = false;
                islientucsangtrai = false;
            }
            else
            {
                StartCoroutine("Delayvacham");
            }
        }
        // Push: the block must have no side obstacle, the isday flag must be set on ControlPlayer,
        // the block must be resting and the player touching. Contact time then builds up; with a
        // 0.02 s fixed step it passes 0.8 s on about the 41st step.
        if (cam)
        {
            if (ControlPlayer.instance.isday)
            {
                if (stoptranslate == true)//chan duy phan biet dat dong vs dat tinh
                {
                    if (isstart == true)
                    {
                        counttimer += Time.deltaTime;
                        if (counttimer > timerdelay)
                        {
                            // Once OnTriggerStay2D has run, only one of lerp and right is true, so
                            // one push coroutine starts. isghep makes the player a child so it
                            // moves with the block.
                            if (lerp)
                            {
                                counttimer = 0;
                                isghep = true;
                                StartCoroutine("SmothLerp");
                            }
                            if (right)
                            {
                                counttimer = 0;
                                isghep = true;
                                StartCoroutine("SmothRight");
                            }
                        }
                    }
                    else
                    {
                        counttimer = 0;
                    }
                }
                else
                {
                    counttimer = 0;

                }
            }
        }
        // Slide: while unobstructed and resting, the block moves 0.13 units per step in the
        // flagged direction and calls Tatcon on the player every step.
        if (cam)
        {
            if (stoptranslate == true)
            {
                if (islientucsangtrai == true)
                {
                    trai = true;
                    ControlPlayer.instance.Tatcon();
                    transform.Translate(-0.13f, 0, 0);

                }
                if (islientucsangphai == true)
                {
                    trai = false;
                    ControlPlayer.instance.Tatcon();
                    transform.Translate(0.13f, 0, 0);
                }
            }
        }
    }
    /// <summary>
    /// Moves +0.096 along local x ten times, 0.03 s apart, which is 0.96 units over about 0.3 s.
    /// cam is read only at the start, so a wall met mid-push does not stop it.
    /// </summary>
    IEnumerator SmothLerp()
    {
        if (cam == true)
        {
            for (int i = 0; i < 10; i++)
            {
                yield return new WaitForSeconds(0.03f);
                transform.Translate(0.096f, 0, 0);
            }
        }
    }
    /// <summary>
    /// Mirror of SmothLerp: 0.96 units toward negative x, used when the player is on the block's
    /// right.
    /// </summary>
    IEnumerator SmothRight()
    {
        if (cam == true)
        {
            for (int i = 0; i < 10; i++)
            {
                yield return new WaitForSeconds(0.03f);
                transform.Translate(-0.096f, 0, 0);
            }
        }

    }
    /// <summary>
    /// OnCollisionEnter2D below repeats the enemy rules for solid contacts.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "player")
        {
            // A sliding block kills the player only when the player is ahead of it in the slide
            // direction, and the block is destroyed too.
            if (islientucsangphai)
            {
                if (other.gameObject.transform.position.x > transform.position.x)
                {
                    Debug.Log("that sao");
                    ControlPlayer.instance.DiePlayer();
                    Destroy(gameObject);
                }
            }
            else if (islientucsangtrai)
            {
                if (other.gameObject.transform.position.x < transform.position.x)
                {
                    ControlPlayer.instance.DiePlayer();
                    Destroy(gameObject);
                }
            }
            // Crushing example: block at (2, 3), player at (1.7, 2.5). 2.5 + 0.4 < 3 and 2 < 2.3,
            // so the player dies unless a stack contact has cleared chet. An equal x matches
            // neither branch.
            if (other.gameObject.transform.position.y + 0.4f < transform.position.y)
            {
                if (transform.position.x > other.gameObject.transform.position.x)
                {
                    if (transform.position.x < other.gameObject.transform.position.x + 0.6f && chet == true)
                    {
                        ControlPlayer.instance.DiePlayer();
                    }
                }
                else if (transform.position.x < other.gameObject.transform.position.x)
                {
                    if (transform.position.x > other.gameObject.transform.position.x - 0.6f && chet == true)
                    {
                        ControlPlayer.instance.DiePlayer();
                    }
                }
            }

        }
        // An enemy more than 0.3 below the block's centre is replaced by Node. Destroy is deferred
        // to the end of the frame, so the fling code below can still reach the enemy's components.
        if (other.gameObject.tag == "emnemy1")
        {
            if (transform.position.y - 0.3f > other.gameObject.transform.position.y)
            {
                Instantiate(Node, other.gameObject.transform.position, Quaternion.identity);
                Destroy(other.gameObject);
            }
            // A sliding block halts the enemy and launches it at 4 units/s away from the block and
            // 10 upward. The enemy then spins and becomes a trigger, so it passes through
            // colliders.
            if (islientucsangphai || islientucsangtrai)
            {
                other.gameObject.GetComponent<MoveEmnemy1>().StopMove();
                if (transform.position.x > other.gameObject.transform.position.x)
                {
                    other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(-4, 10);

                }
                else
                {
                    other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 10);

                }
                other.gameObject.GetComponent<MoveEmnemy1>().isquay = true;
                other.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;
            }
        }
        // Same rules as for emnemy1, but through the Emnemyphidao component.
        if (other.gameObject.tag == "emnemyphidao")
        {

            if (transform.position.y - 0.3f > other.gameObject.transform.position.y)
            {
                Instantiate(Node, other.gameObject.transform.position, Quaternion.identity);
                Destroy(other.gameObject);
            }
            if (islientucsangphai || islientucsangtrai)
            {
                other.gameObject.GetComponent<Emnemyphidao>().StopMove();
                if (transform.position.x > other.gameObject.transform.position.x)
                {
                    other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(-4, 10);

                }
                else
                {
                    other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 10);

                }
                other.gameObject.GetComponent<Emnemyphidao>().isquay = true;
                other.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;
            }
        }
    }
    /// <summary>
    /// Updates lerp and right from the player's side on every physics step of contact, and carries
    /// out the parenting a push requested.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "player")
        {
            if (isghep == true)
            {
                other.gameObject.transform.parent = transform;
                isghep = false;
            }
            if (transform.position.x > other.gameObject.transform.position.x)
            {
                lerp = true;
                right = false;
            }
            else
            {
                right = true;
                lerp = false;
            }
        }
    }
    /// <summary>
    /// Unparents the player when contact ends, so it stops riding the block.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "player")
        {
            other.gameObject.transform.parent = null;

        }

    }

    /// <summary>
    /// Solid-contact copy of the enemy rules in OnTriggerEnter2D, plus alignment with other datest
    /// blocks.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "emnemy1")
        {
            if(transform.position.y-0.3f>coll.gameObject.transform.position.y)
            {
                Debug.Log("o day");
                Instantiate(Node, coll.gameObject.transform.position, Quaternion.identity);
                Destroy(coll.gameObject);
            }
            if (islientucsangphai || islientucsangtrai)
            {
                coll.gameObject.GetComponent<MoveEmnemy1>().StopMove();
                if (transform.position.x > coll.gameObject.transform.position.x)
                {
                    coll.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(-4, 10);

                }
                else
                {
                    coll.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 10);

                }
                coll.gameObject.GetComponent<MoveEmnemy1>().isquay = true;
                coll.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;
            }
        }
        if (coll.gameObject.tag == "emnemyphidao")
        {
            if (transform.position.y - 0.3f > coll.gameObject.transform.position.y)
            {
                Instantiate(Node, coll.gameObject.transform.position, Quaternion.identity);
                Destroy(coll.gameObject);
            }
            if (islientucsangphai || islientucsangtrai)
            {
                coll.gameObject.GetComponent<Emnemyphidao>().StopMove();
                if (transform.position.x > coll.gameObject.transform.position.x)
                {
                    coll.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(-4, 10);

                }
                else
                {
                    coll.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 10);

                }
                coll.gameObject.GetComponent<Emnemyphidao>().isquay = true;
                coll.gameObject.GetComponent<CircleCollider2D>().isTrigger = true;
            }
        }
        // Stack alignment: a datest block more than 0.1 above and less than 0.2 to the right is
        // snapped to this block's x.
        if (ymotlan == true)
        {
            if (coll.gameObject.tag == "datest")
            {
                if (coll.gameObject.transform.position.y - 0.1f > transform.position.y)
                {
                    if (transform.position.x < coll.gameObject.transform.position.x)
                    {
                        if (transform.position.x > coll.gameObject.transform.position.x - 0.2f)
                        {
                            coll.gameObject.transform.position = new Vector2(transform.position.x, coll.gameObject.transform.position.y);
                        }
                    }
                    else if (coll.gameObject.transform.position.x < transform.position.x)
                    {
                        if (transform.position.x < coll.gameObject.transform.position.x + 0.2f)
                        {
                        }
                    }
                }
            }
        }
        // Touching another block turns off alignment and crushing until they separate.
        if(coll.gameObject.tag == "datest")
        {
            ymotlan = false;
            chet = false;
        }
    }
    private void OnCollisionStay2D(Collision2D coll)
    {
    }
    private void OnCollisionExit2D(Collision2D coll)
    {
        // On separation, crushing is re-enabled at once and alignment 0.2 s later.
        if (coll.gameObject.tag == "datest")
        {
            chet = true;
            StartCoroutine("Delayymotlan");
        }
    }
    IEnumerator Delayymotlan()
    {
        yield return new WaitForSeconds(0.2f);
        ymotlan = true;
    }
    /// <summary>
    /// Mirrors x across zero, pulled 1 unit toward the centre: x = 5 becomes -4, and x = -5 becomes
    /// 4.
    /// </summary>
    void Wrap()
    {
        if(transform.position.x>0)
        {
            transform.position = new Vector2(-(transform.position.x - 1), transform.position.y);
        }
        else
        {
            transform.position = new Vector2(-(transform.position.x + 1), transform.position.y);
        }
    }
}
