/*
 * Controls one networked player character: running, jumping, air strikes and a strength bar.
 * MultiInput calls Move each physics step. A jump press while airborne becomes execStrike, which
 * finds the ball near the player, picks a strike direction and sends CmdStrikeThat to the server,
 * where MultiBall.MakeStrike applies it. LateUpdate clamps speed, keeps the player on its team's
 * half and adds extra pull while falling. The first Update registers the object with MultiInput
 * when this client has authority.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

public class MultiPlayerControl : NetworkBehaviour {

	private Transform groundCheck;
	public bool grounded = false;
	public Rigidbody2D Body;
	private Animator anim;
	public float moveForce = 100f;
	public float maxSpeed = 20f;
	public float jumpForce = 1000f;
	public Vector2 downForce = new Vector2(0,10);
	public float xDrag = 100;

	SpriteRenderer arrow;

	flipSprite flip;
	private objectPoolScript trailPool;
	private float lastStrikeTime;
	private float lastBounceTime;

	public bool playerOne;
	private float strenghtMod = 0;
	private float teamMod = 0;

	public int team = 1;
	private int teamDirMod = 1;

	Vector2 upOne = new Vector2 (0, 1);

	public AudioClip hit;
	public AudioClip swoosh;
	public AudioClip touch;
	public AudioSource audSource;
	public AudioSource walkSource;
	private bool MultiAuthorityChecked;

	void Awake () {
		groundCheck = transform.FindChild ("groundCheck");

		Body = GetComponent<Rigidbody2D> ();
		anim = transform.FindChild ("body/Sprite").GetComponent<Animator> ();
		flip = transform.FindChild ("body/Sprite").GetComponent<flipSprite> ();

		// Team 2 faces the negative x direction, so strike directions and facing tests are
		// multiplied by -1.
		if (team == 2) {
			teamDirMod = -1;
		}

		Transform arr = transform.FindChild ("arrow");
		if (arr != null) {
			arrow = arr.GetComponent<SpriteRenderer> ();
		}

		trailPool = GetComponent<objectPoolScript> ();

		updateStrenght ();
		audSource = Camera.main.GetComponent<AudioSource> ();
	}

	void Start() {
		StartCoroutine (walkSnd ());
	}

	// Update is called once per frame
	void Update () {
		if (!MultiAuthorityChecked) {
			Debug.Log (hasAuthority);
			if (hasAuthority) {
				// Assigns the slot from the last three characters of the name after "(Clone)" is
				// removed. For example, a name ending in "One" fills playerOne.
				string p = gameObject.name.Replace ("(Clone)", string.Empty);
				p = p.Substring (p.Length - 3);
				Debug.Log (p);

				if (p == "One") {
					MultiInput.current.playerOne = this;
				} else {
					MultiInput.current.playerTwo = this;
				}
			}
		}
		// Set after the first frame whether or not authority was present, so registration is
		// attempted only once.
		MultiAuthorityChecked = true;
	}

	public IEnumerator walkSnd() {
		// Uses real time so the 1.5 s delay still passes while timeScale is reduced. Afterwards it
		// mutes the walk loop in every frame where timeScale is below 1.
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < startTime + 1.5f) {
			yield return null;
		}
		walkSource.Play();
		while (true) {
			if (Time.timeScale < 1) {
				walkSource.volume = 0;
			}
			yield return null;
		}
	}

	public void playBounce(bool high, bool mirror) {
		// Throttled to once per 0.188 s so repeated contacts don't retrigger the animation or
		// sound.
		if (Time.time > lastBounceTime + 0.188f) {
			if (mirror) {
				flip.mirror = true;
			}
			lastBounceTime = Time.time;
			if (high) {
				anim.SetTrigger ("high");
			} else {
				anim.SetTrigger ("low");
			}
			audSource.PlayOneShot (touch, 0.3f);
		}
	}

	public void Move(float h, bool bJump) {
		if (!groundCheck) {
			return;
		}
		// Grounded is true when the line from the body to the groundCheck child hits the Ground
		// layer.
		grounded = Physics2D.Linecast (transform.position, groundCheck.position, 1<<LayerMask.NameToLayer ("Ground"));
		if (h == 0) {
			// With no input, a drag force opposes x-velocity. Example: vx = 5, xDrag 100,
			// fixedDeltaTime 0.02 gives a force of -10.
			Body.AddForce (new Vector2 (-Body.velocity.x*xDrag*Time.fixedDeltaTime,0));
		} else 
		{
			Body.AddForce (new Vector2 (h*moveForce, 0));
		}

		if (anim != null) {
			anim.SetBool ("ground", grounded);
			// Mathf.Sign returns 1 for 0, so "jump" is -1 only once falling faster than 1.
			anim.SetInteger ("jump", (int)Mathf.Sign (Body.velocity.y + 1));
			anim.SetBool ("run", h != 0);
			if (h != 0) {
				walkSource.volume = 0.8f;
			} else {
				walkSource.volume = 0;
			}
		}


		if (bJump) {
			if (grounded) {
				// A jump sets vertical velocity directly to jumpForce rather than adding a force.
				Body.velocity = new Vector2 (Body.velocity.x, jumpForce);
			}
			else if (Time.time > lastStrikeTime + 0.167f) {
				lastStrikeTime = Time.time;
				execStrike ();
			}
		}
	}

	public void execStrike() {
		anim.SetTrigger ("strike");
		audSource.PlayOneShot (swoosh, 1f);
		// Searches a 1.5 radius around a point one unit above the player's position.
		Collider2D[] allCol = Physics2D.OverlapCircleAll ((Vector2)transform.position + upOne, 1.5f);
		foreach (Collider2D col in allCol) {
			if (col.gameObject.tag == "Ball") {
				Vector2 dir = col.transform.position - (transform.position + Vector3.up);
				Vector2 dirNorm = dir.normalized;

				// ds is the step the player lunges toward the ball, measured from half a unit up.
				// When the ball is more than 1 away it is shortened by one unit. Its x part is
				// dropped when the ball lies near or past the middle from this team's side. When
				// the ball is within 1, there is no lunge.
				Vector2 ds = col.transform.position - (transform.position + Vector3.up*0.5f);
				if (dir.magnitude > 1) {
					ds -= ds.normalized;
					if (team == 1 && col.transform.position.x > -1 || team == 2 && col.transform.position.x < 1) {
						ds.x = 0;
					}
				} else {
					ds = Vector2.zero;
				}
				if (teamDirMod * dirNorm.x >= 0) {
					makeTrail (ds);
					float angle = Vector2.Angle (upOne, dirNorm);
					// A ball in front is hit downward at a compressed angle. Example: 90° from up
					// becomes 90/2.5 = 36°, giving (teamDirMod*0.81, -0.59).
					angle = angle / (2 + angle/180);
					CmdStrikeThat (col.gameObject, new Vector2 (teamDirMod* Mathf.Cos (angle*Mathf.Deg2Rad), -Mathf.Sin (angle*Mathf.Deg2Rad)), strenghtMod, team);
					MultiReferee.current.MultiBallTouch (team, this);

					transform.Translate (ds);
				}
				else if (dirNorm.y > 0.5f) {
					makeTrail (ds);
					float angle = Vector2.Angle (upOne, dirNorm);
					// A ball behind but mostly above is hit forward and upward at half the angle.
					// Example: 40° gives 20°, or (teamDirMod*0.94, 0.34).
					angle = angle / 2;
					CmdStrikeThat (col.gameObject, new Vector2 (teamDirMod* Mathf.Cos (angle*Mathf.Deg2Rad), Mathf.Sin (angle*Mathf.Deg2Rad)), strenghtMod, team);
					MultiReferee.current.MultiBallTouch (team, this);

					transform.Translate (ds);
				}
				// The strength bonus grows by 0.1 for each ball collider found, even when neither
				// strike branch fires.
				strenghtMod += 0.1f;
				updateStrenght ();
				audSource.PlayOneShot (hit, 1f);
			}
		}
	}

	[Command]
	public void CmdStrikeThat(GameObject bl, Vector2 v2, float md, int tm) {
		if (bl == null) {
			return;
		}
		MultiBall ball = bl.GetComponent<MultiBall> ();
		if (ball == null) {
			return;
		}
		ball.MakeStrike (Vector2.ClampMagnitude (v2, 1f), Mathf.Max (0f, md), team);
	}

	private void updateStrenght () {
		// The percentage is capped at 200. Example: at 200 the bar's x-scale is 0.1+0.7*200/300 ≈
		// 0.57 and its position ≈ -0.23. At 0 they are 0.1 and -0.7.
		float prc = (strenghtMod + teamMod) * 100;
		if (prc > 200) {
			prc = 200;
		}
		transform.FindChild ("barBG/bar").transform.localScale = new Vector3 (0.1f + 0.7f*prc/300f, 0.6f ,1f);
		transform.FindChild ("barBG/bar").transform.localPosition = new Vector3 (-0.7f + 0.7f * prc / 300f, 0, 0);
	}

	public void enebleArrow(bool en) {
		arrow.enabled = en;
	}


	void LateUpdate () {
		if (Mathf.Abs (Body.velocity.x) > maxSpeed) {
			Body.velocity = new Vector2 (Mathf.Sign (Body.velocity.x) * maxSpeed, Body.velocity.y);
		}
		// Pins team 1 at x ≤ -0.3 and team 2 at x ≥ 0.3, so players can't cross the middle.
		if (team == 1 && transform.position.x > -0.3f || team == 2 && transform.position.x < 0.3f)  {
			transform.Translate (-transform.position.x + (team == 1 ? -0.3f : 0.3f), 0, 0);
		}
		if (Body.velocity.y < -1) {
			// Adds extra downward force while falling faster than 1. Example: vy = -5 gives (0,
			// -40).
			Body.AddForce (downForce * (Body.velocity.y + 1));
		}
	}

	void makeTrail (Vector2 ds) {
		if (ds != Vector2.zero) {
			// Places one pooled trail piece per 0.2 units along ds. Example: length 0.5 gives 3
			// pieces at 0, 0.5 and 1 of ds, with fade times 0.2, 0.5 and 0.8.
			float count = Mathf.Floor (ds.magnitude / 0.2f) + 1;
			for (int i = 0; i < count; i++) {
				GameObject obj = trailPool.getObject ();
				obj.transform.position = transform.position + (count > 1 ? (Vector3)ds * (1 / (count - 1) * i) : Vector3.zero);
				obj.SetActive (true);
				obj.GetComponent<trailFade> ().startFade (0.2f + 0.6f * (count > 1 ? 1 / (count - 1) * i : 0), team == 2);
			}
		}
	}

	public void updateTeam(float mod) {
		// Set through MultiInput.updateStrenght so both teammates show the same team bonus on
		// their bars.
		teamMod = mod;
		updateStrenght ();
	}

	public void resetStrenght() {
		strenghtMod = 0;
		teamMod = 0;
		updateStrenght ();
	}
}
