/*
 * Drives the two computer-controlled players on the right side of the pitch during each physics
 * step. It finds the ball, predicts where a falling ball will cross height 3, and picks one player
 * as the attacker. The attacker gets a target position, a jump permission and the referee's
 * forced-attack value. The other player gets only a stance x to walk to. The choice of attacker
 * persists in oneIsActive between steps and can be overridden by playerTouch.
 */
using UnityEngine;

public class enemy : MonoBehaviour {
	
	public enemyAI playerOne;
	public enemyAI playerTwo;
	private float posOne;
	private float posTwo;

	private Transform ballTransform;
	private Rigidbody2D ballRgbd;
	private bool bJump;

	/// <summary>
	/// Set in Start so other scripts can reach the single active instance. The last instance to
	/// start wins.
	/// </summary>
	public static enemy current;
	
	private Vector3 offset = new Vector3(0.4f, 0, 0);
	
	/// <summary>
	/// Sets how far above height 3 the ball must be before the attacker aims fully at the predicted
	/// landing x. It is overwritten in Start from staticGameSettings and again by setDif.
	/// </summary>
	private float distPrediction = 5;
	
	private bool oneIsActive = true;
	
	void Start () 
	{
		current = this;
		posOne = transform.FindChild ("enemyPosOne").position.x;
		posTwo = transform.FindChild ("enemyPosTwo").position.x;
		if (ball.current) 
		{
			ballTransform = ball.current.transform;
			ballRgbd = ballTransform.GetComponent<Rigidbody2D>();
		}
		
		distPrediction = staticGameSettings.distPrediction;
	}
	void FixedUpdate () 
	{
		// Until a ball exists, each step only tries to cache it and returns, so no player moves
		// that step.
		if (!ballTransform || !ballRgbd) {
			if (ball.current)
			{
				ballTransform = ball.current.transform;
				ballRgbd = ballTransform.GetComponent<Rigidbody2D>();
			}
			return;
		}
		// Both players must exist and be active, or neither one is driven.
		if (!playerOne || !playerOne.gameObject.activeSelf || !playerTwo || !playerTwo.gameObject.activeSelf)
		{
			return;	
		}
		
		// While the ball is on the left side, both players return to their home x positions and no
		// attacker target is built.
		if (ball.current.leftPitchSide)
		{
			playerOne.think(posOne);
			playerTwo.think (posTwo);
		}
		else 
		{
		bJump = false;
		// Jumping is allowed only for a slow ball: horizontal speed under 7 and vertical speed
		// under 4.
		if (Mathf.Abs (ballRgbd.velocity.x) < 7) { if (ballRgbd.velocity.y < 4) bJump = true; }
		
		// A nonzero forced value skips the prediction below, so the attacker aims at the ball plus
		// offset and the attacker choice from the previous step is kept.
		int forced = referee.current.forceAttact();
		Vector3 attackTarget = ballTransform.position + offset;
		// At serve the aim point shifts back by 30% of the offset, 0.4 to 0.28 in x.
		if (ball.current.serveReady) attackTarget -= offset*0.3f;
		if (forced == 0) {
			if (ball.current.transform.position.y > 3) {
			float vY = ball.current.veloY();
			// Time for the ball to fall to y = 3 under g = 9.8 * gravity, solving y + vY*t -
			// g*t²/2 = 3. For example, vY = 0, y = 7.9 and gravity 1 give sqrt(96.04) / 9.8 = 1
			// second.
			float tm = (Mathf.Sqrt(vY*vY + 2*(ball.current.transform.position.y - 3)*9.8f*ball.current.getGravity()) + vY)/(9.8f*ball.current.getGravity());
			float attX = ball.current.veloX() * tm + ball.current.transform.position.x;
			float dist = distPrediction;
			// A landing point past x = 16 is mirrored back to 32 - attX, so 18 becomes 14, and the
			// blend distance shrinks by one.
			if (attX > 16)
			{
				attX -= 16;
				attX = 16 - attX;
				--dist;
			}
			// A landing point below 1 becomes -attX - 5, so 0.5 gives -5.5.
			if (attX < 1) attX -= 2*attX + 5;
			
			// Whichever player is closer in x to the predicted landing point becomes the attacker.
			oneIsActive = (Mathf.Abs(playerOne.transform.position.x - attX) < Mathf.Abs(playerTwo.transform.position.x - attX));
			
			// Status rises from 0 at height 3 to 1 at height 3 + dist. With dist 5 and the ball at
			// 5.5, status is 0.5 and the target lies halfway between the ball's x and the landing
			// x.
			float status = Mathf.Clamp01((ball.current.transform.position.y - 3)/dist);
			
			float midPoint = Mathf.Lerp(ball.current.transform.position.x, attX, status);
			if (oneIsActive) {
				// If the blended point lies on the other side of the attacker than the landing
				// point, the attacker holds its own x instead of walking away from it.
				if (Mathf.Sign(playerOne.transform.position.x - midPoint) != Mathf.Sign(playerOne.transform.position.x - attX))
				{
					midPoint = playerOne.transform.position.x;
				}
					
			}
			else {
				if (Mathf.Sign(playerTwo.transform.position.x - midPoint) != Mathf.Sign(playerTwo.transform.position.x - attX))
				{
					midPoint = playerTwo.transform.position.x;
				}
			}
			
			attackTarget = new Vector3(midPoint, 0, 0);
			} else {
				oneIsActive = (Mathf.Abs(playerOne.transform.position.x - ballTransform.position.x) < Mathf.Abs(playerTwo.transform.position.x - ballTransform.position.x));
			}
		}
			
		// The supporting player's targetStance stays 0 when no case applies, and
		// enemyAI.think(float) treats x = 0 as "stand still".
		if (oneIsActive)
		{
			playerOne.think(attackTarget, bJump, forced);
			float targetStance = 0;
			if (ball.current.serveReady) targetStance = posTwo;
			else if (ball.current.leftPitchSide) targetStance = ((posOne + posTwo)/2 < playerOne.transform.position.x) ? posTwo : posOne;
			else if (!ball.current.leftPitchSide)
			{
				if (Mathf.Abs(playerTwo.transform.position.x - ballTransform.position.x) < 5) {
					if (ballTransform.position.y < 4) 
					{
						// The supporter steps 5 units away from a low ball, clamped to 0.5..15.4.
						// With the supporter at 14 and the ball at 12, 19 is clamped to 15.4.
						targetStance = Mathf.Clamp(playerTwo.transform.position.x + Mathf.Sign(playerTwo.transform.position.x - ballTransform.position.x)*5, 0.5f, 15.4f);
					}
					else 
						if (Mathf.Abs(playerOne.transform.position.x - playerTwo.transform.position.x) < 3) targetStance = ((posOne + posTwo)/2 < playerOne.transform.position.x) ? posTwo : posOne;
				}
					else 
						if (Mathf.Abs(playerOne.transform.position.x - playerTwo.transform.position.x) < 3) targetStance = ((posOne + posTwo)/2 < playerOne.transform.position.x) ? posTwo : posOne;
			}
			playerTwo.think(targetStance);
		}
		else
		{
			float targetStance = 0;
			if (ball.current.serveReady) targetStance = posTwo;
			else if (ball.current.leftPitchSide) targetStance = ((posOne + posTwo)/2 < playerTwo.transform.position.x) ? posTwo : posOne;
			else if (!ball.current.leftPitchSide)
			{
				if (Mathf.Abs(playerOne.transform.position.x - ballTransform.position.x) < 5) {
					if (ballTransform.position.y < 4) 
					{
						targetStance = Mathf.Clamp (playerOne.transform.position.x + Mathf.Sign(playerOne.transform.position.x - ballTransform.position.x)*5, 0.5f, 15.4f);
					}
					else 
						if (Mathf.Abs(playerOne.transform.position.x - playerTwo.transform.position.x) < 3) targetStance = ((posOne + posTwo)/2 < playerTwo.transform.position.x) ? posTwo : posOne;
				}
					else 
						if (Mathf.Abs(playerOne.transform.position.x - playerTwo.transform.position.x) < 3) targetStance = ((posOne + posTwo)/2 < playerTwo.transform.position.x) ? posTwo : posOne;
			}
			playerOne.think(targetStance);
			playerTwo.think(attackTarget, bJump, forced);
			}
		}
	}
	public void resetStrenght()
	{
		if (!playerOne || !playerOne.gameObject.activeSelf || !playerTwo || !playerTwo.gameObject.activeSelf)
			return;
		playerOne.resetStrenght();
		playerTwo.resetStrenght();
	}
	public void updateStrenght(float mod)
	{
		if (!playerOne || !playerOne.gameObject.activeSelf || !playerTwo || !playerTwo.gameObject.activeSelf)
			return;
		playerOne.updateTeam(mod);
		playerTwo.updateTeam(mod);
	}
	
	private float newSign(float num)
	{
		if (num > .5f) return 1;
		else
			if (num < -.5f) return -1;
			else return 0;
	}
	
	/// <summary>
	/// The player who just touched the ball stops being the attacker, so the other one goes for the
	/// next ball.
	/// </summary>
	public void playerTouch(bool plrOne)
	{
		oneIsActive = !plrOne;
	}
	/// <summary>
	/// Sets the difuculty.
	/// </summary>
	/// <param name='val'>
	/// Val, easy - 4, normal - 6, hard - 8
	/// </param>
	public void setDif(float val)
	{
		// Maps difficulty linearly onto distPrediction: 4 gives 3.5, 6 gives 8.5 and 8 gives 13.5.
		distPrediction = 3.5f + (val-4)*2.5f;
	}
}
