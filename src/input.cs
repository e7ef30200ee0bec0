/*
 * Drives the human team's two players from on-screen buttons each physics step. Button handlers
 * store move and bJump. FixedUpdate sends them to whichever player is active and steers the other
 * one with -1/0/1 steps toward a stance. For a left-side ball under forced attack, it also
 * predicts a falling-ball point for the supporter. playerTouch swaps the active player and its
 * arrow.
 */
using UnityEngine;
using UnityEngine.UI;

public class input : MonoBehaviour {
	
	private float posOne;
	private float posTwo;

	public playerControl playerOne;
	public playerControl playerTwo;
	private Transform ballTransform;

	public Sprite[] normalBtn;
	public Sprite[] pressedBtn;
	public Image[] btnImgs;
	
	private float move;
	private bool bJump;

	public static input current;
	
	/// <summary>
	/// Picks which player follows the buttons. Only playerTouch changes it.
	/// </summary>
	private bool oneIsActive = true;
	
	void Start () 
	{
		current = this;
		posOne = transform.FindChild ("posOne").position.x;
		posTwo = transform.FindChild ("posTwo").position.x;
		if (ball.current) 
		{
			ballTransform = ball.current.transform;
		}
	}
	void FixedUpdate () 
	{
		if (!ballTransform) {
			if (ball.current)
			{
				ballTransform = ball.current.transform;
			}
			return;
		}
		
		float midPoint = 0;
		// Mirror of the enemy prediction for the left side, with a fixed blend distance of 5. The
		// supporter uses midPoint, and 0 means no prediction.
		if (ball.current.leftPitchSide && referee.current.forceAttact() > 0) {
			if (ball.current.transform.position.y > 3) {
			float vY = ball.current.veloY();
			float tm = (Mathf.Sqrt(vY*vY + 2*(ball.current.transform.position.y - 3)*9.8f*ball.current.getGravity()) + vY)/(9.8f*ball.current.getGravity());
			float attX = ball.current.veloX() * tm + ball.current.transform.position.x;
			float dist = 5;
			// Past x = -16 the landing point reflects to -32 - attX, so -18 becomes -14.
			if (attX < -16)
			{
				attX += 16;
				attX = -16 - attX;
				--dist;
			}
			// A point right of -1 is flipped in sign, so 0.4 becomes -0.4.
			if (attX > -1) attX -= 2*attX;
			float status = Mathf.Clamp01((ball.current.transform.position.y - 3)/dist);
			attX = Mathf.Lerp(ball.current.transform.position.x, attX, status); 
				
			midPoint = attX;
			}
		}
		if (!playerOne || !playerTwo) {
			if (bJump)bJump = false;
			return;
		}
		// Home x positions flip sign when playerOne's team is not 1.
		float posOneReal = ((playerOne.team == 1) ? 1 : -1 ) * posOne;
		float posTwoReal =  ((playerOne.team == 1) ? 1 : -1 ) * posTwo;
		if (oneIsActive)
		{
			playerOne.move(move, bJump);
			float targetStance = 0;
			// newSign turns a distance into a step of -1, 0 or 1. The 0.5 dead zone keeps the
			// supporter from jittering around its target.
			if (ball.current.serveReady) targetStance = newSign(posTwoReal - playerTwo.transform.position.x);
			else if (!ball.current.leftPitchSide) targetStance = newSign((((posOneReal + posTwoReal)/2 > playerOne.transform.position.x) ? posTwoReal : posOneReal) -playerTwo.transform.position.x);
			else if (ball.current.leftPitchSide) 
			{
				// With no forced attack, the supporter steps away from a nearby low ball.
				if (Mathf.Abs(playerTwo.transform.position.x - ballTransform.position.x) < 5 && ballTransform.position.y < 4 && referee.current.forceAttact() == 0) 
				{
					targetStance = newSign(playerTwo.transform.position.x - ballTransform.position.x);
				}
				else if (midPoint != 0 && Mathf.Abs((playerOne.transform.position - playerTwo.transform.position).x) > 0.7f && Mathf.Abs(playerOne.transform.position.x - midPoint) > Mathf.Abs(playerTwo.transform.position.x - midPoint))
				{
					targetStance = newSign(midPoint - playerTwo.transform.position.x - 0.2f);
				}
				else if (referee.current.forceAttact() > 0 && Mathf.Abs((playerOne.transform.position - playerTwo.transform.position).x) > 0.7f && ballTransform.position.y < 6 && Mathf.Abs(playerOne.transform.position.x - ballTransform.position.x) > Mathf.Abs(playerTwo.transform.position.x - ballTransform.position.x))
				{
					targetStance = newSign(ballTransform.position.x - playerTwo.transform.position.x - 0.2f);
				}
				else if (Mathf.Abs(playerOne.transform.position.x - playerTwo.transform.position.x) < 3) targetStance = newSign((((posOneReal + posTwoReal)/2 > playerOne.transform.position.x) ? posTwoReal : posOneReal) -playerTwo.transform.position.x);
			}
			playerTwo.move (targetStance, false);
		}
		else
		{
			float targetStance = 0;
			if (ball.current.serveReady) targetStance = newSign(posTwoReal - playerOne.transform.position.x);
			else if (!ball.current.leftPitchSide) targetStance = newSign((((posOneReal + posTwoReal)/2 > playerTwo.transform.position.x) ? posTwoReal : posOneReal) -playerOne.transform.position.x);
			else if (ball.current.leftPitchSide) 
			{
				if (Mathf.Abs(playerOne.transform.position.x - ballTransform.position.x) < 5 && ballTransform.position.y < 4 && referee.current.forceAttact() == 0) 
				{
					targetStance = newSign(playerOne.transform.position.x - ballTransform.position.x);
				}
				else if (midPoint != 0 && Mathf.Abs((playerOne.transform.position - playerTwo.transform.position).x) > 0.7f && Mathf.Abs(playerOne.transform.position.x - midPoint) < Mathf.Abs(playerTwo.transform.position.x - midPoint))
				{
					targetStance = newSign (midPoint - playerOne.transform.position.x - 0.2f);
				}
				else if (referee.current.forceAttact() > 0 && Mathf.Abs((playerOne.transform.position - playerTwo.transform.position).x) > 0.7f && ballTransform.position.y < 6 && Mathf.Abs(playerOne.transform.position.x - ballTransform.position.x) < Mathf.Abs(playerTwo.transform.position.x - ballTransform.position.x))
				{
					targetStance = newSign(ballTransform.position.x - playerOne.transform.position.x - 0.2f);
				}
				else if (Mathf.Abs(playerOne.transform.position.x - playerTwo.transform.position.x) < 3) targetStance = newSign((((posOneReal + posTwoReal)/2 > playerTwo.transform.position.x) ? posTwoReal : posOneReal) -playerOne.transform.position.x);
			}
			playerOne.move (targetStance, false);
			playerTwo.move(move, bJump);
		}
		// Jump is one-shot: it is cleared after one step, even if the button is still held.
		if (bJump) bJump = false;
	}
	public void resetStrenght()
	{
		playerOne.resetStrenght();
		playerTwo.resetStrenght();
	}
	public void updateStrenght(float mod)
	{
		playerOne.updateTeam(mod);
		playerTwo.updateTeam(mod);
	}
	public void playerTouch(bool plrOne)
	{
		// The player who touched the ball hands control to the other one, and the arrow marks the
		// new active player.
		oneIsActive = !plrOne;
		playerOne.enebleArrow(oneIsActive);
		playerTwo.enebleArrow(!oneIsActive);
	}
	
	public void walkLeft (bool press) {
		// Releasing either walk button zeroes move, even if the other button is still held.
		// Indices 0, 1 and 2 of the sprite and image arrays belong to left, right and jump.
		move = (press) ? -1 : 0;
		if (press)
		{
			btnImgs[0].sprite = pressedBtn[0];
		}
		else 
		{
			btnImgs[0].sprite = normalBtn[0];
		}
	}
	
	public void walkRight (bool press) {
		move = (press) ? 1 : 0;
		if (press)
		{
			btnImgs[1].sprite = pressedBtn[1];
		}
		else 
		{
			btnImgs[1].sprite = normalBtn[1];
		}
	}
	
	public void pressJump (bool press) {
		bJump = press;
		if (press)
		{
			btnImgs[2].sprite = pressedBtn[2];
		}
		else 
		{
			btnImgs[2].sprite = normalBtn[2];
		}
	}
	
	private float newSign(float num)
	{
		if (num > .5f) return 1;
		else 
		if (num < -.5f) return -1;
		else return 0;
	}
}
