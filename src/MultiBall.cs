/*
 * Runs the networked game ball, with the server deciding every physics outcome. Collisions are
 * handled on the server: touching a player sets a flag so the next FixedUpdate runs Bounce,
 * touching ground or an edge resting on ground scores a point through MultiReferee, and touching
 * the net damps the ball. Player strikes arrive through MakeStrike. Each strike raises a per-team
 * bonus, redMod or blueMod. These bonuses reset at serve, after a point, and when a bounced ball
 * crosses the middle. pointScored hands off to a coroutine that parks the ball off-screen and then
 * places it for the next serve.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

public class MultiBall : NetworkBehaviour {

	private Rigidbody2D rgbd;
	public static MultiBall current;
	private bool isPlaying;
	private Transform middle;
	private bool bouceFlag;
	private GameObject bounceObj;
	private Transform spr;
	private bool animationFlag;
	private Animator anim;
	private Vector3 oneDown = new Vector3(0, -1000, 0);

	private float redMod = 0;
	private float blueMod = 0;

	private bool lastTouchIsBounce;
	private int lastTeamTouch;


	public AudioClip hitSound;
	public AudioSource audSource;
	private bool MultiAuthorityChecked;

	/// <summary>
	/// The hook runs on clients when the server changes the value; it stores the new count.
	/// </summary>
	[SyncVar(hook = "OnPlayerConnected")]
	public int playersConnected = 1;

	public float power = 60f;
	public float strikePower = 100;
	public bool serveReady = true;
	public bool leftPitchSide = true;
	private bool goingDown;
	public bool bPlay { get { return isPlaying; } }
	private Vector2 beforeNet;

	/// <summary>
	/// Gravity starts at 0 so the ball hangs still until the first strike of a serve turns it on.
	/// </summary>
	void Awake () {
		rgbd = GetComponent<Rigidbody2D>();
		current = this;
		rgbd.gravityScale = 0;
		middle = GameObject.Find ("middle").transform;
		spr = transform.FindChild ("sprite");
		anim = GetComponent<Animator>();
		anim.SetFloat ("animSpeed", 0);
		audSource = Camera.main.GetComponent<AudioSource> ();
	}

	public void AddNewPlayer()
	{
		if (!isServer) {
			return;
		}
		playersConnected = playersConnected + 1;
	}

	void OnPlayerConnected(int playerCount)
	{
		playersConnected = playerCount;
		Debug.Log ("Podłączony zawodnik, razem: " + playerCount);
	}

	void Update () {
		// Keeps the child sprite upright while the body rotates; the spin comes from the animator
		// speed instead.
		spr.rotation = Quaternion.identity;
		if (animationFlag) {
			updateRotationSpeed ();
		}
	}

	void FixedUpdate () {
		checkPitchSide ();
		if (bouceFlag) {
			Bounce ();
		}
		// Stored after the collision callbacks so the next collision can compare the previous
		// step's direction with the current velocity.
		goingDown = rgbd.velocity.y < 0;
	}

	private void checkPitchSide() {
		// The side only counts as changed when the last touch was a bounce. The team that bounced
		// it then loses its strength bonus and its players' bars are reset.
		bool nPitchSide = transform.position.x < middle.position.x;
		if (nPitchSide != leftPitchSide && lastTouchIsBounce) {
			if (lastTeamTouch == 1) {
				redMod = 0;
				MultiInput.current.resetStrenght ();
			} else {
				blueMod = 0;
				enemy.current.resetStrenght ();
			}
		}
		leftPitchSide = nPitchSide;
	}

	public float veloY() { return rgbd.velocity.y; }
	public float veloX() { return rgbd.velocity.x; }
	public float getGravity() { return rgbd.gravityScale; }

	void OnCollisionEnter2D (Collision2D col) {
		if (!isServer) {
			return;
		}
		rgbd.gravityScale = 1;
		if (isPlaying) {
			if (col.gameObject.tag == "Player") {
				bounceObj = col.gameObject;
				bouceFlag = true;
				// goingDown comes from the previous step and velocity.y > 0 is the value after
				// impact, so this branch only handles a rebound. Ground within 0.5 at that moment
				// scores for the side opposite the ball.
				if (goingDown) {
					if (rgbd.velocity.y > 0) {
						Collider2D[] cols = Physics2D.OverlapCircleAll (transform.position, 0.5f);
						foreach (Collider2D item in cols) {
							if (item.gameObject.tag == "Ground") {
								MultiReferee.current.scoreTeam (!leftPitchSide);
								audSource.PlayOneShot (hitSound, 1f);
								Debug.Log ("player ground hit");
							}
						}
					}
				}
			}
			else if (col.gameObject.tag == "Ground") {
				MultiReferee.current.scoreTeam (!leftPitchSide);
				audSource.PlayOneShot (hitSound, 1f);
			}
			else if (col.gameObject.tag == "Edge") {
				// Same rebound test as above. The slightly larger 0.52 radius decides whether a
				// player or the ground is under the edge contact.
				if (goingDown && rgbd.velocity.y > 0) {
					Collider2D[] cols = Physics2D.OverlapCircleAll (transform.position, 0.52f);
					foreach (Collider2D item in cols) {
						if (item.gameObject.tag == "Player") {
							bounceObj = item.transform.root.gameObject;
							bouceFlag = true;
							audSource.PlayOneShot (hitSound, 0.5f);
							Debug.Log ("edge and player hit " + bounceObj.name);
						} else if (item.gameObject.tag == "Ground") {
							MultiReferee.current.scoreTeam (!leftPitchSide);
							audSource.PlayOneShot (hitSound, 1f);
							Debug.Log ("edge ground hit");
						}
					}
				} else {
					audSource.PlayOneShot (hitSound, 0.5f);
				}
			}
		}
		// The net is handled even outside play. Example on the left side: velocity (5, -8) heads
		// toward the net, so x becomes 1 and y stays min(-8, 0.8) = -8. An upward 8 would be cut
		// to 0.8.
		if (col.gameObject.tag == "Net") {
			if (rgbd.velocity.magnitude > 1) {
				bool awayFromNet = leftPitchSide && rgbd.velocity.x < 0 || !leftPitchSide && rgbd.velocity.x > 0;
				rgbd.velocity = new Vector2 (rgbd.velocity.x * (awayFromNet ? 1 : 0.2f), Mathf.Min(rgbd.velocity.y, Mathf.Abs(rgbd.velocity.y * 0.1f)));
				audSource.PlayOneShot (hitSound, 0.2f);
			}
		}
	}

	void Bounce () {
		if (!isServer) {
			return;
		}
		lastTouchIsBounce = true;
		rgbd.velocity = Vector2.zero;
		// Pushes the ball away from the player's centre with an upward bias of 1.5. Example: ball
		// offset (1, 0) gives (1, 1.5) normalized ≈ (0.55, 0.83).
		Vector2 dir = (new Vector3 (0, 1.5f, 0) + (transform.position - bounceObj.transform.position)).normalized;
		rgbd.AddForce (dir * power);
		MultiPlayerControl plCon = bounceObj.GetComponent<MultiPlayerControl> ();
		int from = plCon.team == 1 ? 1 : -1;
		lastTeamTouch = plCon.team;
		plCon.playBounce (transform.position.y > plCon.transform.position.y + 0.2f, from*transform.position.x < from * plCon.transform.position.x);


		// The player's own velocity is added only when its x-direction matches the pitch side,
		// left side with positive x or right side with non-positive x.
		if (leftPitchSide == plCon.Body.velocity.x > 0) {	
			rgbd.AddForce (plCon.Body.velocity);
		}
		MultiReferee.current.MultiBallTouch (plCon.team, plCon);

		bouceFlag = false;
		animationFlag = true;
	}

	public void MakeStrike(Vector2 vec, float mod, int team) {
		if (!isServer) {
			return;
		}
		lastTouchIsBounce = false;
		// The first strike of a serve starts play and clears both bonuses before they are applied.
		if (!isPlaying && serveReady) {
			isPlaying = true;
			serveReady = false;
			rgbd.gravityScale = 2.5f;
			redMod = 0;
			blueMod = 0;
		}
		if (isPlaying) {
			rgbd.velocity = Vector2.zero;
			float xmod = team == 1 ? redMod : blueMod;
			// Example: xmod 0.2 and mod 0.1 give force vec*100*1.3 and gravity 2.5*(1+0.6) = 4.0.
			// Stronger strikes also fall faster.
			rgbd.AddForce (vec*strikePower*(1 + xmod + mod));
			rgbd.gravityScale = 2.5f*(1 + 2* (xmod + mod) );
			if (team == 1) { redMod += 0.1f; }
			else { blueMod += 0.1f; }
		}
		animationFlag = true;
	}

	public void pointScored(Vector3 pos) {
		isPlaying = false;
		StartCoroutine (waitForServe(pos));

	}

	private void updateRotationSpeed () {
		animationFlag = false;
		// Example: vx = 4 gives -1*(0.5+1/2) = -1. The spin direction is opposite to x-motion,
		// with a minimum speed magnitude of 0.5.
		float newanimSpeed = Mathf.Sign(-rgbd.velocity.x)*(0.5f + Mathf.Abs(rgbd.velocity.x)/8);
		anim.SetFloat ("animSpeed", newanimSpeed);
	}

	/// <summary>
	/// Waits 1.5 s, then freezes the ball 1000 units below the serve spot with serveReady set.
	/// After another second it clears the bonuses and moves the ball into place.
	/// </summary>
	IEnumerator waitForServe(Vector3 pos) {
		yield return new WaitForSeconds (1.5f);
		rgbd.velocity = Vector2.zero;
		rgbd.gravityScale = 0;
		transform.position = pos + oneDown;
		serveReady = true;
		yield return new WaitForSeconds (1f);
		anim.SetFloat ("animSpeed", 0);
		redMod = 0;
		blueMod = 0;
		MultiInput.current.resetStrenght ();
		transform.position = pos;
	}

	private float newSign (float num) {
		if (num > 0) {
			return 0.5f;
		}
		else if (num < 0) {
			return -0.5f;
		}
		return 0;
	}
}
