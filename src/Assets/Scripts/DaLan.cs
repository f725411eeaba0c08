/*
 * Drives a kinematic block with short raycasts on each physics step. A player just below it is
 * killed, Ground beside it stops any slide, and with nothing under its active foot point it sinks
 * at 1 unit per second. While a public slide flag is set it moves sideways at 6 units per second
 * and becomes lethal to the player. A player staying in its trigger while
 * ControlPlayer.instance.isday is set starts a timed push away from the player, who rides along as
 * a child. Trigger contacts also wrap its x position and crush or throw enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DaLan : MonoBehaviour
{
    private Rigidbody2D rb;
    /// <summary>
    /// Set while the player overlaps the trigger and cleared on exit; the push timer only runs
    /// while it is true.
    /// </summary>
    public bool isstart;
    float counttimer;
    /// <summary>
    /// Seconds of contact needed before a push; counttimer is compared against it and zeroed when a
    /// push starts.
    /// </summary>
    float timerdelay = 0.8f;
    /// <summary>
    /// lerp or right is chosen in OnTriggerStay2D from the player's side: lerp when the block is to
    /// the player's right (push toward +x), right otherwise (push toward -x).
    /// </summary>
    bool lerp;
    bool right;
    /// <summary>
    /// Raised when a push starts so that the next OnTriggerStay2D parents the player to the block
    /// once.
    /// </summary>
    bool isghep;
    public bool islientuc;
    public bool islientucsangphai;
    bool dungtranslate;
    bool lan2;
    public Transform point;
    public Transform point2;
    public Transform point3;
    public Transform point4;
    public Transform pointdie;
    /// <summary>
    /// Chooses the foot ray that decides falling: point4's when false, point3's when true; sliding
    /// sets it to match the slide direction.
    /// </summary>
    public bool traihayphai;
    /// <summary>
    /// True while sliding; together with tat and tatmoi it makes touching the player fatal.
    /// </summary>
    public bool isphahuy;
    public GameObject Node;
    /// <summary>
    /// Cleared while overlapping another dalan and restored 0.3 s after leaving it; the da-layer
    /// side rays can clear tatmoi only while this is true.
    /// </summary>
    bool stay = true;
    /// <summary>
    /// Recomputed each step from the Ground side rays and cleared by blocking trigger contacts;
    /// sliding, pushing and lethality all need it true.
    /// </summary>
    public bool tat = true;
    /// <summary>
    /// Once a da-layer side hit clears it, nothing here sets it back after Start, so sliding and
    /// pushing stop from then on.
    /// </summary>
    public bool tatmoi = true;
    void Start()
    {
        tatmoi = true;
        rb = GetComponent<Rigidbody2D>();
        isstart = false;
        lerp = false;
        right = false;
        islientuc = false;
        isphahuy = false;
        // Physics never moves the block; all motion comes from Translate calls and coroutines.
        rb.isKinematic = true;
        tat = true;
    }
    void FixedUpdate()
    {
       
        Vector3 diedown = transform.TransformDirection(Vector2.down) * 0.05f;
        // A 0.05-unit ray downward from pointdie, masked to the player layer; a hit means the
        // player is right under the block.
        RaycastHit2D hitdie = Physics2D.Raycast(pointdie.position, diedown, 0.05f, 1 << LayerMask.NameToLayer("player"));
        Debug.DrawRay(pointdie.position, diedown, Color.red);
        if (hitdie.collider)
        {
            ControlPlayer.instance.DiePlayer();
        }
        Vector3 xn = transform.TransformDirection(Vector2.left) * 0.1f;
        RaycastHit2D hitxul2 = Physics2D.Raycast(point2.position, xn, 0.1f, 1 << LayerMask.NameToLayer("da"));
        Debug.DrawRay(point2.position, xn, Color.red);
        Vector3 xn2 = transform.TransformDirection(Vector2.right) * 0.1f;
      
        RaycastHit2D hitxuphai = Physics2D.Raycast(point.position, xn2, 0.1f, 1 << LayerMask.NameToLayer("da"));
        Debug.DrawRay(point.position,  xn2, Color.red);
        if (hitxuphai.collider && stay)
        {
            tatmoi = false;
        }
        if (hitxul2.collider && stay)
        {
            tatmoi = false;
        }
        Vector3 t = transform.TransformDirection(Vector2.right) * 0.1f;
        // Ground-layer rays 0.1 units to each side; a hit drops both slide flags and lethality.
        RaycastHit2D hit = Physics2D.Raycast(point.position, t, 0.1f, 1 << LayerMask.NameToLayer("Ground"));
        Vector3 xl = transform.TransformDirection(Vector2.left) * 0.1f;
        RaycastHit2D hitxul = Physics2D.Raycast(point2.position, xl, 0.1f, 1 << LayerMask.NameToLayer("Ground"));


        //Check dali lien tuc
        Vector3 fwd = transform.TransformDirection(Vector2.down)*0.05f;
        // Unmasked downward rays from the two foot points; traihayphai decides which one counts.
        RaycastHit2D hittragach = Physics2D.Raycast(point4.position,fwd, 0.05f);
        Debug.DrawRay(point4.position,fwd, Color.red);

        Vector3 t3 = transform.TransformDirection(Vector2.down) * 0.05f;
       
        RaycastHit2D hitnghin = Physics2D.Raycast(point3.position, t3, 0.05f);
        Debug.DrawRay(point3.position, t3, Color.red);


        // With nothing under the active foot point, the block sinks 1 unit per second (deltaTime
        // is the fixed step here) and both slide flags are dropped.
        if (traihayphai == false)
        {
            if (!hittragach.collider)
            {
                islientuc = false;
                islientucsangphai = false;
                transform.Translate(0, -1f * Time.deltaTime, 0);
                rb.isKinematic = true;
            }
        }
        if (traihayphai == true)
        {
            if (!hitnghin.collider)
            {
                isphahuy = false;
                islientuc = false;
                islientucsangphai = false;
                transform.Translate(0, -1f * Time.deltaTime, 0);
                rb.isKinematic = true;
            }
        }


        if (hit.collider)
        {
           
                isphahuy = false;
                tat = false;
       
            islientuc = false;
            islientucsangphai = false;
        }
        else
        {
            tat = true;
        }
        if (hitxul.collider)
        {
                isphahuy = false;
                tat = false;
          
            islientuc = false;
            islientucsangphai = false;
        }
        else
        {
            tat = true;
        }

        // Slides in local space, left for islientuc and right for islientucsangphai, and turns
        // lethal; ControlPlayer.instance.Tatcon is called on every step of the slide.
        if (tatmoi)
        {
            if (tat)
            {
                if (islientuc)
                {
                    traihayphai = false;
                    dungtranslate = true;
                    ControlPlayer.instance.Tatcon();
              
                    transform.Translate(-6f* Time.deltaTime, 0, 0);
                    isphahuy = true;

                }
                if (islientucsangphai)
                {
                    traihayphai = true;
                    dungtranslate = true;
                    ControlPlayer.instance.Tatcon();

                    transform.Translate(6f * Time.deltaTime, 0, 0);
                    isphahuy = true;
                }
               

            }
        }
        if (tatmoi)
        {

            if (tat)
            {
                if (ControlPlayer.instance.isday)
                {
                    if (isstart)
                    {
                        // The timer only builds during contact with isday set; at a 0.02 s fixed
                        // step it passes 0.8 after about 40 steps, then a push coroutine starts
                        // and the count restarts.
                        counttimer += Time.deltaTime;
                        if (counttimer > timerdelay)
                        {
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
    }
    /// <summary>
    /// Moves +0.096 on x every 0.03 s, ten times: 0.96 units over about 0.3 s, in local space.
    /// </summary>
    IEnumerator SmothLerp()
    {
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.03f);
            transform.Translate(0.096f, 0, 0);
        }
        dungtranslate = true;
    }
    /// <summary>
    /// Mirror of SmothLerp toward -x, 0.96 units in total.
    /// </summary>
    IEnumerator SmothRight()
    {
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.03f);
            transform.Translate(-0.096f, 0, 0);
            dungtranslate = true;
        }
    }
  
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "xuyen")
        {
            Wrap();
        }
        // An enemy whose position is below the block's is crushed: Node is spawned in its place
        // and the enemy is destroyed.
        if (other.gameObject.tag == "emnemy1")
        {
            if ( transform.position.y >other.gameObject.transform.position.y)
            {
                Instantiate(Node, other.gameObject.transform.position, Quaternion.identity);
                Destroy(other.gameObject);
            }
        }
        if (other.gameObject.tag == "emnemyphidao")
        {
            if ( transform.position.y >other.gameObject.transform.position.y)
            {
                Instantiate(Node, other.gameObject.transform.position, Quaternion.identity);
                Destroy(other.gameObject);
            }
        }
        // While sliding, an enemy is stopped, launched away from the block at 4 sideways and 10
        // up, and made a trigger so it passes through things; Destroy above only takes effect at
        // frame end, so a crushed enemy still gets this.
        if (islientuc || islientucsangphai)
        {
            if(other.gameObject.tag == "emnemy1")
            {
                other.gameObject.GetComponent<MoveEmnemy1>().StopMove();
                if(transform.position.x > other.gameObject.transform.position.x)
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
            if (other.gameObject.tag == "emnemyphidao")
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
     
        // A sliding block that touches the player kills the player and removes itself.
        if (tatmoi)
        {
            if (tat)
            {
                if (isphahuy)
                {
                    if (other.gameObject.tag == "player")
                    {
                        ControlPlayer.instance.DiePlayer();
                        Destroy(gameObject);
                    }
                }
            }
        }
        // Another block or any listed object ends the slide and lethality; tat is recomputed on
        // the next physics step.
        if (other.gameObject.tag == "dalan" || other.gameObject.tag == "power" || other.gameObject.tag == "gachsat" || other.gameObject.tag == "gachroivo"|| other.gameObject.tag == "min" || other.gameObject.tag == "daquy")
        {
            tat = false;
            isphahuy = false;
            islientuc = false;
            islientucsangphai = false;
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "dalan")
        {
            stay = false;
        }
        if (other.gameObject.tag == "player")
        {
            if (isghep)
            {
                // Parents the player once per push so it moves with the block; OnTriggerExit2D
                // unparents it.
                other.gameObject.transform.parent = transform;
                isghep = false;
            }
            isstart = true;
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
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "player")
        {
            // Unparents the player and stops the push timer when the player leaves.
            other.gameObject.transform.parent = null;
            isstart = false;
        }
        if (other.gameObject.tag == "dalan")
        {
          StartCoroutine( Delayexitdalan()); 
        }
    }
    IEnumerator Delayexitdalan()
    {
        yield return new WaitForSeconds(0.3f);
        stay = true;
    }
    void Wrap()
    {
        // Mirrors x across 0 and pulls it one unit toward 0: x 5 becomes -4, x -5 becomes 4, x 0
        // becomes -1.
        if (transform.position.x > 0)
        {
            transform.position = new Vector2(-(transform.position.x - 1), transform.position.y);
        }
        else
        {
            transform.position = new Vector2(-(transform.position.x + 1), transform.position.y);
        }
    }
}
