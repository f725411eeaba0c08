/*
 * Drives a patrolling enemy that walks at a constant horizontal speed, turns around at walls, at
 * ledges and at certain tagged objects, wraps to the opposite side past the level's x limits, and
 * fires a projectile on a timer. While isstop is true, Update sets the Rigidbody2D velocity every
 * frame. FixedUpdate, ChangerMove and OnCollisionEnter2D turn the enemy by flipping moveVelocity
 * and localScale.x together, so the sprite faces the way it travels. VachamPlayer and Trolai
 * switch it into and out of an upside-down, weightless, passable state, and OnDestroy removes it
 * from ManagerMoveEmnemy's list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Emnemyphidao : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it refers to whichever instance started last.
    /// </summary>
    public static Emnemyphidao instance;
    public float speed;
    /// <summary>
    /// Holds +speed when moving right with scale.x 1, or -speed when moving left with scale.x -1;
    /// ChangerMove compares it to speed exactly.
    /// </summary>
    public float moveVelocity;
    public Transform start;
    public Transform end;
    private bool colision;
    private Animator anim;
    private Rigidbody2D rb;
    public GameObject bullet;
    public Transform point;
    /// <summary>
    /// Used as the repeat interval when Start schedules Phidao.
    /// </summary>
    private float timerandom = 8;
    /// <summary>
    /// True while the enemy is in the flipped state set by VachamPlayer.
    /// </summary>
    public bool istrangthai;
    public bool isquay;
    /// <summary>
    /// When false, Update stops driving the velocity; it is cleared during a throw and by StopMove.
    /// </summary>
    private bool isstop = true;
    /// <summary>
    /// Projectiles spawned by Phidao, which checks this count before spawning another.
    /// </summary>
    public List<GameObject> Dandabay = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        instance = this;
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        // The first throw comes after 3 seconds, then repeats every timerandom seconds.
        InvokeRepeating("Phidao", 3, timerandom);
        instance = this;

        moveVelocity = speed;
        isquay = false;
        istrangthai = false;
    }
    public void Cancel()
    {
        CancelInvoke("Phidao");
    }
    public void VachamPlayer()
    {
        istrangthai = true;
        StopMove();
        Quaygoc();
        rb.gravityScale = 0;
        rb.velocity = new Vector2(0, 0);
        // As a trigger, the collider lets other bodies pass through while the enemy is flipped.
        GetComponent<CircleCollider2D>().isTrigger = true;
    }
    public void Trolai()
    {
        istrangthai = false;
        GetComponent<CircleCollider2D>().isTrigger = false;
        rb.gravityScale = 1;
        transform.rotation = Quaternion.Euler(0, 0, 0);
        // Lets Update resume horizontal movement.
        isstop = true;
    }
    public void Quaygoc()
    {
        transform.rotation = Quaternion.Euler(0, 0, 180);
    }
    public void StopMove()
    {
        isstop = false;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
    }
    void FixedUpdate()
    {
        // TransformDirection uses only rotation, so this points right when upright and left when
        // rotated 180, whatever the scale flip.
        Vector3 dir = transform.TransformDirection(Vector2.right);
        // A ray of length 0.8 starts slightly below and left of the pivot and hits only the "Nen"
        // layer.
        RaycastHit2D hit = Physics2D.Raycast(new Vector2(transform.position.x - 0.15f, transform.position.y - 0.15f), dir, 0.8f, 1 << LayerMask.NameToLayer("Nen"));
        if (hit.collider)
        {

            Vector3 scale = transform.localScale;
            // A hit reverses direction: facing left (scale.x -1) turns right, and anything else
            // turns left.
            if (scale.x < 1f)
            {
                scale.x = 1f;
                moveVelocity = speed;
                transform.localScale = scale;
            }
            else
            {
                scale.x = -1f;
                moveVelocity = -speed;
                transform.localScale = scale;
            }
        }
    }
    void Update()
    {
        if (transform.position.x < Soman.instance.xtrai || transform.position.x > Soman.instance.xphai)
        {
            Wrap();
        }
        if (isquay)
        {
            transform.Rotate(new Vector3(0, 0, 180) * Time.deltaTime);
        }

        if (isstop)
        {
            // Only x is driven; y keeps the physics value, so gravity still acts.
            rb.velocity = new Vector2(moveVelocity, GetComponent<Rigidbody2D>().velocity.y);
            ChangerMove();
        }

    }
    void ChangerMove()
    {
        // With no "Nen" collider between start and end, for example where the ground ends ahead,
        // the enemy turns around.
        colision = Physics2D.Linecast(start.position, end.position, 1 << LayerMask.NameToLayer("Nen"));
        if (colision == false)
        {
            Vector3 charScale = transform.localScale;
            // Example: with speed 2, a moveVelocity of 2 becomes -2 and scale.x becomes -1.
            if (moveVelocity == speed)
            {
                charScale.x = -1;
                moveVelocity = -speed;
                transform.localScale = charScale;
            }
            else
            {
                charScale.x = 1;
                moveVelocity = speed;
                transform.localScale = charScale;
            }
        }

    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "power" || coll.gameObject.tag == "datest" || coll.gameObject.tag == "emnemy1" || coll.gameObject.tag == "gachsat")
        {
            Vector3 charScale = transform.localScale;
            // Turns away from the object hit: if it lies to the left, the enemy heads right; an
            // equal x changes nothing.
            if (coll.gameObject.transform.position.x < transform.position.x)
            {

                charScale.x = 1;
                moveVelocity = speed;
                transform.localScale = charScale;
            }
            else
            if (coll.gameObject.transform.position.x > transform.position.x)
            {
                charScale.x = -1;
                moveVelocity = -speed;
                transform.localScale = charScale;
            }
        }
    }
    void Wrap()
    {
        // Mirrors x across 0 and pulls it 0.5 toward the centre, so 10.2 becomes -9.7 and -10.2
        // becomes 9.7.
        if (transform.position.x > 0)
            transform.position = new Vector2(-(transform.position.x - 0.5f), transform.position.y);
        else
            transform.position = new Vector2(-(transform.position.x + 0.5f), transform.position.y);


    }
    void OnDestroy()
    {
        ManagerMoveEmnemy.instance.Emnemy.Remove(gameObject);
    }
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.7f);
        isstop = true;
        anim.SetBool("phidao", false);
    }
    void Phidao()
    {

        // Halts Update's velocity writes for the throw animation; Delay turns them back on 0.7 s
        // later.
        isstop = false;
        anim.SetBool("phidao", true);
        StartCoroutine("Delay");
        // Spawns only while the list holds four or fewer entries.
        if (Dandabay.Count <= 4)
        {
            GameObject obj = Instantiate(bullet, point.position, point.rotation);
            Dandabay.Add(obj);
            // The projectile moves at twice the enemy's signed speed, so it goes the way the enemy
            // walks, and its scale.x copies the enemy's facing.
            obj.GetComponent<Rigidbody2D>().velocity = new Vector2(moveVelocity * 2, 0);
            obj.GetComponent<Transform>().localScale = new Vector3(transform.localScale.x, 1f, 1f);
        }
        // Random.Range with int arguments returns 5 to 8.
        timerandom = Random.Range(5, 9);


    }


}
