/*
 * Controls a walking enemy that patrols horizontally, turns around at walls, at ledges and on
 * touching certain tagged objects, and wraps to the other side past the x limits from
 * Soman.instance. While isstop is true, Update writes the horizontal velocity every frame. Each
 * turn sets moveVelocity and localScale.x together, so the facing matches the direction of travel.
 * ManagerMoveEmnemy calls VachamPlayer and Trolai to flip it upside down, weightless and passable
 * and back again, and reads istrangthai to tell which state it is in.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveEmnemy1 : MonoBehaviour
{
    /// <summary>
    /// Overwritten by the Start of each instance.
    /// </summary>
    public static MoveEmnemy1 instance;
    public Transform start;
    public Transform end;
    private bool colision;
    public float speed;
    /// <summary>
    /// Either +speed with scale.x 1 or -speed with scale.x -1; ChangerMove relies on exact equality
    /// with speed.
    /// </summary>
    public float moveVelocity;
    Rigidbody2D rb;
    public bool istrangthai;
    public bool isquay;
    /// <summary>
    /// Update moves the body only while this is true.
    /// </summary>
    private bool isstop = true;
    public Transform point;
    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        instance = this;

        moveVelocity = speed;
        isquay = false;
        istrangthai = false;
    }
    public void VachamPlayer()
    {
        // istrangthai tells ManagerMoveEmnemy.AllEmnemy to call Trolai on the next toggle.
        istrangthai = true;
        StopMove();
        Quaygoc();
        rb.gravityScale = 0;
        rb.velocity = new Vector2(0, 0);
        // A trigger collider no longer blocks other bodies.
        GetComponent<CircleCollider2D>().isTrigger = true;
    }
    public void Trolai()
    {
        istrangthai = false;
        GetComponent<CircleCollider2D>().isTrigger = false;
        rb.gravityScale = 1;
        transform.rotation = Quaternion.Euler(0, 0, 0);
        // Trolai brings back gravity, the upright rotation, a solid collider and the walking
        // movement.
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
        Vector3 dir = transform.TransformDirection(Vector2.right) * 0.2f;

        // A short ray from point, along the rotation-based right direction, that hits only the
        // "Nen" layer.
        RaycastHit2D hit = Physics2D.Raycast(point.position, dir, 0.3f, 1 << LayerMask.NameToLayer("Nen"));
        if (hit.collider)
        {

            Vector3 scale = transform.localScale;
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
            // Keeps the physics y velocity, so the enemy can still fall.
            rb.velocity = new Vector2(moveVelocity, GetComponent<Rigidbody2D>().velocity.y);
            ChangerMove();
        }

    }
    void ChangerMove()
    {
        // With no "Nen" collider between start and end, the direction reverses, so +speed becomes
        // -speed.
        colision = Physics2D.Linecast(start.position, end.position, 1 << LayerMask.NameToLayer("Nen"));
        if (colision == false)
        {
            Vector3 charScale = transform.localScale;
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
        if (coll.gameObject.tag == "power" || coll.gameObject.tag == "datest" || coll.gameObject.tag == "emnemy1" || coll.gameObject.tag == "gachsat"
        || coll.gameObject.tag == "gachroivo" || coll.gameObject.tag == "min")
        {
            Vector3 charScale = transform.localScale;
            // Moves away from whatever it hit; an equal x leaves the direction unchanged.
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
        // Mirrors x across 0 with a 1-unit inset, so 10.5 becomes -9.5 and -10.5 becomes 9.5.
        if (transform.position.x > 0)
            transform.position = new Vector2(-(transform.position.x - 1), transform.position.y);
        else
            transform.position = new Vector2(-(transform.position.x + 1), transform.position.y);


    }
    void OnDestroy()
    {
        ManagerMoveEmnemy.instance.Emnemy.Remove(gameObject);
    }


}
