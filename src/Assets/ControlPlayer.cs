/*
 * Drives a 2D player body from keyboard keys and from public calls such as CheckMove, Jump, Huc
 * and Datmin. FixedUpdate rebuilds the horizontal speed on every physics step, and applies it only
 * while a short ray from point2 finds nothing on the "Nen" layer. Collisions and triggers set
 * grounded, lower Sobaothanh, collect min, or call DiePlayer; a "doorwin" trigger with Sobaothanh
 * at or below zero saves progress to PlayerPrefs and starts the win fade. The isstop flag gates
 * keyboard movement and Jump; death, winning, NgaPlayer and DelayBay clear it, and coroutines
 * restore it where play resumes.
 */
using System.Collections;
using UnityEngine;

public class ControlPlayer : MonoBehaviour
{
	/// <summary>
	/// Set by CheckMove: islerp drives left and isright drives right; isidel adds no speed, so only
	/// keys move the body.
	/// </summary>
	public enum Moving
	{
		islerp,
		isright,
		isidel
	}

	/// <summary>
	/// This persists across physics steps, so a button direction keeps applying until CheckMove(3)
	/// is called.
	/// </summary>
	private Moving Control = Moving.isidel;

	/// <summary>
	/// Assigned in Start, so other scripts can reach it only after this component has started.
	/// </summary>
	public static ControlPlayer instance;

	public float movespeed;

	private float speed;

	public float jumbspeed;

	/// <summary>
	/// Raised by each "min" trigger and spent one at a time by Datmin.
	/// </summary>
	public int min;

	private Rigidbody2D rb;

	private Animator anim;

	public GameObject Mingayno;

	/// <summary>
	/// Set when the forward ray from point hits something, and cleared in OnCollisionExit2D while
	/// falling; Jump requires it.
	/// </summary>
	public bool isstopjubm;

	public bool isday;

	private bool chohuc;

	public Transform point;

	public Transform point2;

	public bool ischam;

	public bool hitmove;

	public bool grounded;

	public bool isstop;

	/// <summary>
	/// Lowered once per "daquy" contact; the win door only works once this is zero or below.
	/// </summary>
	public int Sobaothanh;

	/// <summary>
	/// Set true in Start; while it is false, "emnemy1" triggers do not kill.
	/// </summary>
	public bool ispower;

	public GameObject Rate;

	private bool ishuc;

	private bool huc1tn;

	/// <summary>
	/// Cooldown flag for Huc, set true again 0.4 s later by Delayjumb.
	/// </summary>
	private bool canjumb;

	/// <summary>
	/// Index 1 moves left, 2 moves right and 3 stops; any other value leaves the state unchanged.
	/// </summary>
	public void CheckMove(int index)
	{
		switch (index)
		{
		case 1:
			this.Control = Moving.islerp;
			break;
		case 2:
			this.Control = Moving.isright;
			break;
		case 3:
			this.Control = Moving.isidel;
			this.isday = false;
			this.anim.SetBool("isrun", false);
			// Zeroing both axes also cancels any vertical speed, for example in the middle of a
			// jump.
			this.rb.velocity = new Vector2(0f, 0f);
			break;
		}
	}

	public void Jump(bool isjumpp)
	{
		if (this.isstop && this.isstopjubm && isjumpp && this.grounded)
		{
			SoundManager.instance.Jumb.Play();
			this.anim.SetBool("isjumb", true);
			this.grounded = false;
			// Keeps the current horizontal velocity and replaces only the vertical part.
			this.rb.velocity = new Vector2(this.rb.velocity.x, this.jumbspeed);
		}
	}

	private void Start()
	{
		instance = this;
		this.rb = base.GetComponent<Rigidbody2D>();
		// Child 0 carries the Animator and the SpriteRenderer used by the fades; child 1 is the
		// object that Huc shows and UpHuc hides.
		this.anim = base.transform.GetChild(0).gameObject.GetComponent<Animator>();
		this.isstop = true;
		base.transform.GetChild(1).gameObject.SetActive(false);
		this.isday = false;
		this.ispower = true;
		// Seeds "rate" so the doorwin check reads 0 on the first run.
		if (!PlayerPrefs.HasKey("rate"))
		{
			PlayerPrefs.SetFloat("rate", 0f);
			PlayerPrefs.Save();
		}
		this.canjumb = true;
	}

	private void FixedUpdate()
	{
		// Falling faster than 1 unit/s doubles gravity, so the body drops faster than it rises.
		if (this.rb.velocity.y < -1f)
		{
			this.rb.gravityScale = 10f;
		}
		else
		{
			this.rb.gravityScale = 5f;
		}
		// TransformDirection follows the 180° Y rotation used for facing left, so both rays point
		// the way the player faces.
		Vector3 direction = base.transform.TransformDirection(Vector2.right) * 0.5f;
		RaycastHit2D hit = Physics2D.Raycast(this.point.position, direction, 0.5f);
		Debug.DrawRay(this.point.position, direction, Color.red);
		Vector3 direction2 = base.transform.TransformDirection(Vector2.right) * 0.05f;
		RaycastHit2D hitnen = Physics2D.Raycast(this.point2.position, direction2, 0.05f, 1 << LayerMask.NameToLayer("Nen"));
		Debug.DrawRay(this.point2.position, direction2, Color.red);
		// When something on "Nen" is within 0.05 units ahead, hitmove is false and the final
		// velocity write is skipped.
		if (hitnen.collider)
		{
			this.hitmove = false;
		}
		else
		{
			this.hitmove = true;
		}
		if (hit.collider)
		{
			this.ischam = true;
			this.isstopjubm = true;
		}
		else
		{
			this.ischam = false;
		}
		// Leaving the Soman x range moves the player to the mirrored side through Wrap.
		if (base.transform.position.x < Soman.instance.xtrai || base.transform.position.x > Soman.instance.xphai)
		{
			this.Wrap();
		}
		// A fall faster than 41 units/s makes the player stumble through NgaPlayer.
		if (this.rb.velocity.y < -41f)
		{
			this.NgaPlayer();
		}
		// Speed is reset on every step, so with no key and no Control direction the final write
		// sets x velocity to 0.
		this.speed = 0f;
		this.anim.SetBool("isrun", false);
		this.isday = false;
		if (this.isstop)
		{
			if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
			{
				this.isday = true;
				this.anim.SetBool("isrun", true);
				this.speed = -this.movespeed;
				base.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			}
			// If left and right are both held, this block runs last, so right wins.
			if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
			{
				this.isday = true;
				this.anim.SetBool("isrun", true);
				this.speed = this.movespeed;
				base.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			}
			// Sets x velocity to 0; when hitmove is true, the speed write at the end of the step
			// replaces it.
			if (Input.GetKeyDown(KeyCode.Space))
			{
				SoundManager.instance.Jumb.Play();
				this.anim.SetBool("isjumb", true);
				this.grounded = false;
				this.rb.velocity = new Vector2(0f, this.jumbspeed);
			}
			if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A))
			{
				this.isday = false;
				this.anim.SetBool("isrun", false);
				this.rb.velocity = new Vector2(0f, 0f);
			}
			if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D))
			{
				this.isday = false;
				this.anim.SetBool("isrun", false);
				this.rb.velocity = new Vector2(0f, 0f);
			}
			// Releasing Space zeroes velocity, which cuts the rise short.
			if (Input.GetKeyUp(KeyCode.Space))
			{
				this.rb.velocity = new Vector2(0f, 0f);
			}
			// Applied after the keys, so a button direction overrides the key direction in the
			// same step.
			switch (this.Control)
			{
			case Moving.islerp:
				this.isday = true;
				this.anim.SetBool("isrun", true);
				this.speed = -this.movespeed;
				base.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				break;
			case Moving.isright:
				this.isday = true;
				this.anim.SetBool("isrun", true);
				this.speed = this.movespeed;
				base.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
				break;
			}
		}
		// Only x is written; y keeps the value from gravity or from a jump.
		if (this.hitmove)
		{
			this.rb.velocity = new Vector2(this.speed, this.rb.velocity.y);
		}
	}

	private void OnCollisionStay2D(Collision2D coll)
	{
	}

	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "nen" || coll.gameObject.tag == "gachxi" || coll.gameObject.tag == "duoi" || coll.gameObject.tag == "gachsat" || coll.gameObject.tag == "gachroivo" || coll.gameObject.tag == "datest" || coll.gameObject.tag == "gachkv" || coll.gameObject.tag == "daroi")
		{
			// Lands only when the contact sits more than 0.5 below the player: a block at y=2
			// grounds a player at 2.7 (2.5 < 2.7) but not one at 2.3, so side hits do not count.
			if (coll.gameObject.transform.position.y + 0.5f < base.transform.position.y)
			{
				this.anim.SetBool("isjumb", false);
				this.grounded = true;
				if (this.rb.velocity.y < 0.1f)
				{
					this.rb.velocity = new Vector2(0f, 0f);
				}
			}
		}
		if (coll.gameObject.tag == "daquy")
		{
			this.Sobaothanh--;
			SoundManager.instance.Anda.Play();
			Destroy(coll.gameObject);
		}
		if (coll.gameObject.tag == "chong")
		{
			this.DiePlayer();
		}
		if (coll.gameObject.tag == "emnemythadoi" || coll.gameObject.tag == "emnemyphidao" || coll.gameObject.tag == "emnemyxoay")
		{
			Destroy(coll.gameObject);
			this.DiePlayer();
		}
	}

	private void OnCollisionExit2D(Collision2D coll)
	{
		// Leaving any contact while moving down clears isstopjubm, which blocks Jump until the
		// forward ray hits again.
		if (base.GetComponent<Rigidbody2D>().velocity.y < 0f)
		{
			this.isstopjubm = false;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// While ishuc is set, between Huc and UpHuc, "emnemy1" contacts are ignored.
		if (this.ispower && !this.ishuc && other.gameObject.tag == "emnemy1")
		{
			this.DiePlayer();
			Destroy(other.gameObject);
		}
		if (other.gameObject.tag == "doi")
		{
			this.DiePlayer();
		}
		if (other.gameObject.tag == "bullet")
		{
			Destroy(other.gameObject);
			this.DiePlayer();
		}
		if (other.gameObject.tag == "min")
		{
			this.min++;
			Destroy(other.gameObject);
		}
		if (other.gameObject.tag == "doorwin" && this.Sobaothanh <= 0)
		{
			// "tick" keeps the highest level cleared.
			if (Soman.instance.Somanlv >= PlayerPrefs.GetFloat("tick"))
			{
				PlayerPrefs.SetFloat("tick", Soman.instance.Somanlv);
			}
			// "levelsave" goes up by one only when this level is at or above the stored value:
			// stored 3, level 3 gives 4, and replaying level 2 leaves 4.
			if (Soman.instance.Somanlv >= PlayerPrefs.GetFloat("levelsave"))
			{
				PlayerPrefs.SetFloat("levelsave", PlayerPrefs.GetFloat("levelsave") + 1f);
			}
			// The Rate panel appears once, after level 2; storing 1 stops it from showing again.
			if (PlayerPrefs.GetFloat("rate") == 0f && Soman.instance.Somanlv == 2)
			{
				PlayerPrefs.SetFloat("rate", 1f);
				PlayerPrefs.Save();
				this.Rate.SetActive(true);
			}
			ManagerMoveEmnemy.instance.DestroyAll();
			SoundManager.instance.mfxbackgroud.Stop();
			SoundManager.instance.GameClear.Play();
			other.gameObject.GetComponent<Animator>().SetTrigger("iswin");
			this.isstop = false;
			this.rb.gravityScale = 0f;
			this.rb.velocity = new Vector2(0f, 0f);
			base.StartCoroutine("Delaywin");
		}
	}

	/// <summary>
	/// Lowers alpha by 0.1 ten times over 2 s (from 1 this reaches 0), waits 1.3 s more, then hides
	/// the player and calls WinGame.
	/// </summary>
	private IEnumerator Delaywin()
	{
		Color nhapnhay = base.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color;
		for (int i = 0; i < 10; i++)
		{
			nhapnhay.a -= 0.1f;
			base.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = nhapnhay;
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1.3f);
		base.gameObject.SetActive(false);
		ManagerWPO.instance.WinGame();
	}

	/// <summary>
	/// The animation trigger fires even when no min is left; a prefab is spawned only when the
	/// count is above 0.
	/// </summary>
	public void Datmin()
	{
		this.anim.SetTrigger("min");
		if (this.min > 0)
		{
			this.min--;
			Instantiate(this.Mingayno, base.transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// canjumb limits this to once every 0.4 s; the dive and the shown child need isstop.
	/// </summary>
	public void Huc()
	{
		if (this.canjumb)
		{
			this.canjumb = false;
			base.StartCoroutine(this.Delayjumb());
			if (this.isstop)
			{
				this.huc1tn = true;
				this.ishuc = true;
				this.anim.SetTrigger("huc");
				base.StartCoroutine("DelayBay");
				base.transform.GetChild(1).gameObject.SetActive(true);
				if (this.rb.velocity.y > 0.7f && this.rb.velocity.y < 1.5f && this.huc1tn)
				{
					base.transform.GetChild(1).gameObject.SetActive(true);
					this.huc1tn = false;
				}
			}
		}
	}

	private IEnumerator Delayjumb()
	{
		yield return new WaitForSeconds(0.4f);
		this.canjumb = true;
	}

	/// <summary>
	/// Ends the ishuc protection and hides child 1.
	/// </summary>
	public void UpHuc()
	{
		this.ishuc = false;
		base.transform.GetChild(1).gameObject.SetActive(false);
	}

	/// <summary>
	/// Waits one frame, then moves the body down at 1 unit/s with input blocked for 0.1 s before
	/// gravity 5 and input return.
	/// </summary>
	private IEnumerator DelayBay()
	{
		yield return null;
		this.rb.gravityScale = 0f;
		this.rb.velocity = new Vector2(0f, -1f);
		this.isstop = false;
		yield return new WaitForSeconds(0.1f);
		this.rb.gravityScale = 5f;
		this.isstop = true;
	}

	private IEnumerator DelayBom()
	{
		yield return new WaitForSeconds(0.05f);
		base.transform.GetChild(1).gameObject.SetActive(true);
	}

	public void DiePlayer()
	{
		this.rb.gravityScale = 0f;
		this.isstop = false;
		this.anim.SetTrigger("die");
		base.StartCoroutine("DiePlayerGame");
	}

	/// <summary>
	/// Going kinematic and turning off the three colliders stops further hits during the sequence.
	/// The player waits 1 s, rises 60 × 0.05 = 3 units over 3 s, flickers between alpha 0.4 and 0.5
	/// six times (1.2 s), then calls GameOver.
	/// </summary>
	private IEnumerator DiePlayerGame()
	{
		this.isstop = false;
		SoundManager.instance.mfxbackgroud.Stop();
		SoundManager.instance.Gameover.Play();
		this.rb.velocity = new Vector2(0f, 0f);
		this.rb.gravityScale = 0f;
		this.rb.isKinematic = true;
		base.GetComponent<CircleCollider2D>().enabled = false;
		base.GetComponent<EdgeCollider2D>().enabled = false;
		base.GetComponent<BoxCollider2D>().enabled = false;
		yield return new WaitForSeconds(1f);
		for (int i = 0; i < 60; i++)
		{
			yield return new WaitForSeconds(0.05f);
			base.transform.Translate(0f, 0.05f, 0f);
		}
		Color nhapnhay = base.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color;
		for (int i = 0; i < 6; i++)
		{
			nhapnhay.a = 0.4f;
			base.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = nhapnhay;
			yield return new WaitForSeconds(0.1f);
			nhapnhay.a = 0.5f;
			base.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = nhapnhay;
			yield return new WaitForSeconds(0.1f);
		}
		base.gameObject.SetActive(false);
		ManagerWPO.instance.GameOver();
	}

	/// <summary>
	/// Mirrors x around 0 and moves it 1 unit inward: x=10.5 becomes -9.5, and x=-10.5 becomes 9.5.
	/// </summary>
	private void Wrap()
	{
		if (base.transform.position.x > 0f)
		{
			base.transform.position = new Vector2(-(base.transform.position.x - 1f), base.transform.position.y);
		}
		else
		{
			base.transform.position = new Vector2(-(base.transform.position.x + 1f), base.transform.position.y);
		}
	}

	/// <summary>
	/// Detaches the player from its parent so it no longer follows that transform.
	/// </summary>
	public void Tatcon()
	{
		base.gameObject.transform.parent = null;
	}

	/// <summary>
	/// Blocks input and plays the "isnga" pose for 5 s.
	/// </summary>
	public void NgaPlayer()
	{
		this.isstop = false;
		this.anim.SetBool("isnga", true);
		base.StartCoroutine("DelayNga");
	}

	private IEnumerator DelayNga()
	{
		yield return new WaitForSeconds(5f);
		this.anim.SetBool("isnga", false);
		this.isstop = true;
	}
}
