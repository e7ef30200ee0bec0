/*
 * Turns the on-screen buttons into movement for one local player and steers that player's teammate
 * automatically. The button handlers store move and bJump. FixedUpdate applies them to whichever
 * of playerOne or playerTwo is active and computes a direction for the other, idle player from
 * ball position, serve state and a predicted landing point. playerTouch swaps which player is
 * active after a touch. The player references are filled in by MultiPlayerControl.Update. Until
 * both exist, only the pending jump is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiInput : MonoBehaviour {
	public static MultiInput current;

	private float posOne;
	private float posTwo;

	private bool oneIsActive = true;
	public MultiPlayerControl playerOne;
	public MultiPlayerControl playerTwo;

	public GameObject MultiSpawnerObject;

	private Transform ballTransform;

	public Sprite[] normalBtn;
	public Sprite[] pressedBtn;
	public Image[] btnImgs;

	float move;
	bool bJump;

	void Start () {
		current = this;
		posOne = transform.FindChild ("posOne").position.x;
		posTwo = transform.FindChild ("posTwo").position.x;

		if (MultiBall.current) { ballTransform = MultiBall.current.transform; }
	}

	void FixedUpdate () {
		// The ball may spawn after this object, so its transform is looked up again each step
		// until found.
		if (!ballTransform) {
			if (MultiBall.current) { ballTransform = MultiBall.current.transform; }
			return;
		}
		float ballPosXintercept = 0;
		// Predicts where the ball will cross height 3 only while it is on the left side and
		// MultiReferee.forceAttact() is positive. Otherwise the intercept stays 0, which the rules
		// below read as "no prediction".
		if (MultiBall.current.leftPitchSide && MultiReferee.current.forceAttact() > 0) {
			if (MultiBall.current.transform.position.y > 3) {
				float vel = MultiBall.current.veloY ();
				// Solves y0 + v*t - g*t²/2 = 3 with g = 9.8*gravityScale for the later root.
				// Example: v = 0, y0 = 8, scale 2.5 gives g = 24.5 and t = sqrt(245)/24.5 ≈ 0.64.
				float t = (Mathf.Sqrt (vel * vel + 2 * (MultiBall.current.transform.position.y - 3) * 9.8f * MultiBall.current.getGravity()) + vel) / (9.8f * MultiBall.current.getGravity());
				float after = MultiBall.current.veloX () * t + MultiBall.current.transform.position.x;
				float lerpTime = 5;
				// Reflects a landing point beyond -16 back inside, as after = -32 - after.
				// Example: -18 becomes -14, with a shorter blend distance of 4.
				if (after < -16) {
					after += 16;
					after = -16 - after;
					lerpTime = 4;
				}
				// Mirrors values above -1 across zero. Example: 2 becomes -2.
				if (after > -1) {
					after = after - (2*after);
				}
				// Blends from the ball's current x toward the prediction by height above 3.
				// Example: y = 5.5 with lerpTime 5 gives halfway.
				after = Mathf.Lerp (MultiBall.current.transform.position.x, after, Mathf.Clamp01 ((MultiBall.current.transform.position.y - 3) / lerpTime));
				ballPosXintercept = after;
			}
		}

		if (!playerOne || !playerTwo) {
			if (bJump) {
				bJump = false;
			}
			return;
		}


		// Home positions are mirrored by playerOne's team, so team 2 uses the negated offsets.
		float posOneReal =  (playerOne.team == 1 ? 1 : -1) * posOne;
		float posTwoReal =  (playerOne.team == 1 ? 1 : -1) * posTwo;

		if (oneIsActive) {
			// The active player gets the buttons; the rules below only choose a direction for
			// playerTwo. Branches are checked in order and the first match wins. With no match,
			// dir stays 0 and only drag slows the player.
			playerOne.Move (move, bJump);
			float dir = 0;
			// During a serve the idle player returns to posTwoReal. While the ball is on the right
			// side, the idle player picks a home spot by which side of their midpoint the active
			// player stands.
			if (MultiBall.current.serveReady) {
				dir = newSign(posTwoReal - playerTwo.transform.position.x);
			} else if (!MultiBall.current.leftPitchSide) {
				dir = newSign ((((posOneReal + posTwoReal) / 2 > playerOne.transform.position.x) ? posTwoReal : posOneReal) - playerTwo.transform.position.x);
			} else if (Mathf.Abs (playerTwo.transform.position.x - ballTransform.position.x) < 5
				&& ballTransform.position.y < 4 && MultiReferee.current.forceAttact() == 0) {
				dir = newSign (playerTwo.transform.position.x - ballTransform.position.x);
			} else if (ballPosXintercept != 0
				&& Mathf.Abs ((playerOne.transform.position - playerTwo.transform.position).x) > 0.7f
				&& Mathf.Abs(playerOne.transform.position.x - ballPosXintercept) > Mathf.Abs(playerTwo.transform.position.x - ballPosXintercept)) {
				dir = newSign (ballPosXintercept - playerTwo.transform.position.x - 0.2f);
			} else if (MultiReferee.current.forceAttact() > 0
				&& Mathf.Abs ((playerOne.transform.position - playerTwo.transform.position).x) > 0.7f
				&& ballTransform.position.y < 6
				&& Mathf.Abs(playerOne.transform.position.x - ballTransform.position.x) > Mathf.Abs(playerTwo.transform.position.x - ballTransform.position.x)) {
				dir = newSign (ballTransform.position.x - playerTwo.transform.position.x - 0.2f);
			} else if (Mathf.Abs (playerOne.transform.position.x - playerTwo.transform.position.x) < 3) {
				dir = newSign ((((posOneReal + posTwoReal) / 2 > playerOne.transform.position.x) ? posTwoReal : posOneReal) - playerTwo.transform.position.x);
			}
			playerTwo.Move (dir, false);
		} else {
			// Mirrors the branch above with the roles swapped. The distance comparisons are
			// reversed so they still pick the idle player, here playerOne, as the nearer one.
			float dir = 0;
			if (MultiBall.current.serveReady) {
				dir = newSign(posTwoReal - playerOne.transform.position.x);
			} else if (!MultiBall.current.leftPitchSide) {
				dir = newSign ((((posOneReal + posTwoReal) / 2 > playerTwo.transform.position.x) ? posTwoReal : posOneReal) - playerOne.transform.position.x);
			} else if (Mathf.Abs (playerOne.transform.position.x - ballTransform.position.x) < 5
				&& ballTransform.position.y < 4 && MultiReferee.current.forceAttact() == 0) {
				dir = newSign (playerOne.transform.position.x - ballTransform.position.x);
			} else if (ballPosXintercept != 0
				&& Mathf.Abs ((playerOne.transform.position - playerTwo.transform.position).x) > 0.7f
				&& Mathf.Abs (playerOne.transform.position.x - ballPosXintercept) < Mathf.Abs (playerTwo.transform.position.x - ballPosXintercept)) {
				dir = newSign (ballPosXintercept - playerOne.transform.position.x - 0.2f);
			} else if (MultiReferee.current.forceAttact() > 0
				&& Mathf.Abs ((playerOne.transform.position - playerTwo.transform.position).x) > 0.7f
				&& ballTransform.position.y < 6
				&& Mathf.Abs (playerOne.transform.position.x - ballTransform.position.x) < Mathf.Abs (playerTwo.transform.position.x - ballTransform.position.x)) {
				dir = newSign (ballTransform.position.x - playerOne.transform.position.x - 0.2f);
			} else if (Mathf.Abs (playerOne.transform.position.x - playerTwo.transform.position.x) < 3) {
				dir = newSign ((((posOneReal + posTwoReal) / 2 > playerTwo.transform.position.x) ? posTwoReal : posOneReal) - playerOne.transform.position.x);
			}
			playerOne.Move (dir, false);
			playerTwo.Move (move, bJump);
		}
		// The jump is consumed after one step, so holding the button triggers only one jump or
		// strike per press event.
		if (bJump) {
			bJump = false;
		}
	}

	public void resetStrenght() {
		playerOne.resetStrenght ();
		playerTwo.resetStrenght ();
	}

	public void updateStrenght(float mod) {
		playerOne.updateTeam (mod);
		playerTwo.updateTeam (mod);
	}

	public void playerTouch(bool plrOne){
		// The player who just touched the ball becomes idle and the other takes the controls. The
		// arrow marks the controlled one.
		oneIsActive = !plrOne;
		playerOne.enebleArrow (oneIsActive);
		playerTwo.enebleArrow (!oneIsActive);
	}

	public void walkLeft(bool press) {
		// Releasing either direction button sets move to 0, even if the other button is still
		// held.
		move = press ? -1 : 0;
		if (press) {
			btnImgs [0].sprite = pressedBtn [0];
		} else {
			btnImgs [0].sprite = normalBtn [0];
		}
	}

	public void walkRight(bool press) {
		move = press ? 1 : 0;
		if (press) {
			btnImgs [1].sprite = pressedBtn [1];
		} else {
			btnImgs [1].sprite = normalBtn [1];
		}
	}

	public void pressJump(bool press) {
		bJump = press;
		if (press) {
			btnImgs [2].sprite = pressedBtn [2];
		} else {
			btnImgs [2].sprite = normalBtn [2];
		}
	}

	/// <summary>
	/// Dead zone of ±0.5 returns -1, 0 or 1. Targets within half a unit therefore produce no
	/// movement.
	/// </summary>
	private float newSign (float num) {
		if (num > 0.5f) {
			return 1;
		}
		else if (num < -0.5f) {
			return -1;
		}
		return 0;
	}
}
