/*
 * Turns a target from the enemy controller into walk and jump commands for one player's
 * playerControl. The overload with a vector handles the attacker: it walks toward the target,
 * corrects its aim while airborne, and jumps by comparing the ball's projected height against two
 * bands. The float overload only walks a support player toward an x. Strength calls pass straight
 * through to playerControl.
 */
using UnityEngine;

public class enemyAI : MonoBehaviour {
	
	private playerControl pc;
	private Rigidbody2D rgbd;
	
	void Start () {
		pc = GetComponent<playerControl>();
		rgbd = GetComponent<Rigidbody2D>();
	}
	
	
	/// <summary>
	/// forced is the referee's forced-attack value: 2 adds the extra jump logic below, and 3 or more
	/// blocks every jump.
	/// </summary>
	public void think (Vector2 vec, bool bJump, int forced) {
		float mov = 0;
		float velY = ball.current.veloY(); 
		float dist = vec.x - transform.position.x;
		
		bool maintainJump = false;
		// With forced 2, a low, rising or resting player either aims 1.5 further right when the
		// ball is above its head, or keeps jumping while the ball is not moving left faster than
		// 3.
		if (forced == 2)
		{
		if (transform.position.y < 6) {
			if (rgbd.velocity.y < 2 && !ball.current.serveReady) {
				if (transform.position.y + 1 - velY*0.2f < ball.current.transform.position.y) {
				dist += 1.5f;
				}
					else if (ball.current.veloX() > -3) maintainJump = true;
			}
		}
		}
		if (!ball.current.serveReady && !pc.grounded)
		{
			// Airborne correction that shifts the aim by -(x - 10) / 12 + (y - 9) / 4. A target at
			// (10, 0) shifts the aim by -2.25.
			dist += -((vec.x-10)/12) + (vec.y - 9)/4; 
		}
		// A target x of exactly 0 produces no walking. Under 0.2 units away, the player also
		// stops.
		if (Mathf.Abs(dist) > .2f && vec.x != 0)
				mov = Mathf.Sign(dist);
				
		bool jump = false;
		float disY = vec.y - transform.position.y;
		if ((bJump) && Mathf.Abs(dist) < 1.5 && disY > 3.5f && pc.grounded && forced < 3) {
			if (rgbd.velocity.y < 1) {
				float currJumpY = ball.current.transform.position.y;
				// Projects the ball's height forward through two linear estimates. A jump fires if
				// either estimate lands between 6 and 9.7, if the first passes 9.7 while the
				// second is below 6, or at any serve.
				float limitPointY = velY * 0.45f + currJumpY - 0.9932625f;
				float altPointY = velY * 1.3f + currJumpY - 8.289451f;
				jump = (limitPointY > 6 && limitPointY < 9.7f) || (limitPointY > 9.7f && altPointY < 6) || (altPointY > 6 && altPointY < 9.7f) || ball.current.serveReady;
			}
		}
		//LIKE SUPER JUMP
		if (!pc.grounded)
		{
			// A player already above y = 6 and close to the target asks for another jump in the
			// air, unless forced is 3 or more.
			if (Mathf.Abs (dist) < 1 && Mathf.Abs (disY) < 2.5f)
				if (transform.position.y > 6 && forced < 3) jump = true;
		}
		
		if (maintainJump && pc.grounded) { 
			if (rgbd.velocity.y < 1)
			jump = maintainJump;
		}
		
		
		pc.move(mov, jump);
	}

	public void think (float x) {
		float mov = 0;
		float dist = x - transform.position.x;
		// The dead zone of 0.5 is wider than the attacker's 0.2, and x = 0 again means "hold".
		if (Mathf.Abs(dist) > .5f && x != 0) {
			mov = Mathf.Sign(dist);	
				
		}
		pc.move (mov, false);
	}
	
	public void resetStrenght()
	{
		pc.resetStrenght();
	}
	
	public void updateTeam(float mod)
	{
		pc.updateTeam(mod);
	}
}
