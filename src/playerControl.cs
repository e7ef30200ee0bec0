/*
 * Moves one player character from the horizontal value and jump flag passed to move: it pushes
 * sideways or brakes, jumps when a ground linecast hits, and strikes when the jump comes in
 * mid-air. execStrike looks for Ball-tagged colliders near the player's head, picks a downward or
 * upward strike direction from the ball's side and height, and passes it to ball.current with the
 * current strength. It also tells referee.current, dashes the player toward the ball and leaves
 * pooled trail sprites. Strength grows with every strike and is drawn as a child bar. LateUpdate
 * caps speed, keeps the player on its own half and pulls falling bodies down harder.
 */
using UnityEngine;
using System.Collections;

public class playerControl : MonoBehaviour
{
    public float moveForce = 100f;
    public float maxSpeed = 20f;
    public float jumpForce = 1000f;
    public Vector2 downForce = new Vector2(0, 10f);
    /// <summary>
    /// Braking force when h is 0 is -vx * xDrag * fixedDeltaTime, so vx = 5 with a 0.02 step gives
    /// -10.
    /// </summary>
    public float xDrag = 100f;

    private Vector2 upOne = new Vector2(0, 1f);

    private Transform groundCheck;
    public bool grounded;
    public Rigidbody2D rgbd;
    private Animator anim;
    private SpriteRenderer arrow;
    private flipSprite flip;
    private objectPoolScript trailPool;
    private float lastStrikeTime;
    private float lastBounceTime;

    public int team = 1;
    /// <summary>
    /// Is +1 for team 1 and -1 for team 2, so the same formulas aim strikes toward +x or -x.
    /// </summary>
    private int teamDirMod = 1;
    public bool playerOne;
    /// <summary>
    /// strenghtMod plus teamMod, times 100, sets the bar length in updateStrenght.
    /// </summary>
    private float strenghtMod;
    private float teamMod;

    public AudioClip hit;
    public AudioClip swoosh;
    public AudioClip touch;
    public AudioSource audSource;
    public AudioSource walkSource;
    private bool MultiAuthorityChecked=false;

    void Awake()
    {
        groundCheck = transform.FindChild("groundCheck");
        rgbd = GetComponent<Rigidbody2D>();
        anim = transform.FindChild("body/Sprite").GetComponent<Animator>();
        flip = transform.FindChild("body/Sprite").GetComponent<flipSprite>();
        if (team == 2)
        {
            // Team is read only here, so changing team after Awake leaves teamDirMod as it was.
            teamDirMod = -1;
        }
        Transform t = transform.FindChild("arrow");
        if (t != null)
        {
            arrow = t.GetComponent<SpriteRenderer>();
        }
        trailPool = GetComponent<objectPoolScript>();
        updateStrenght();
        // Replaces any inspector value with the main camera's AudioSource, which all one-shot
        // sounds use.
        audSource = Camera.main.GetComponent<AudioSource>();
    }

    void Start()
    {
        StartCoroutine(walkSnd());
    }

    public IEnumerator walkSnd()
    {
        // Real time is used so the 1.5 second delay still runs out while timeScale is 0.
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < startTime + 1.5f)
            yield return null;
        walkSource.Play();
        while (true)
        {
            // move turns the volume back up on its next call with input.
            if (Time.timeScale < 1f)
            {
                walkSource.volume = 0;
            }

            yield return null;
        }
    }

    public void playBounce(bool high, bool mirror)
    {
        // A 0.188 second cooldown stops repeated bounce sounds and animations. A false mirror
        // leaves flip.mirror unchanged.
        if (Time.time > lastBounceTime + 0.188f)
        {
            if (mirror)
            {
                flip.mirror = true;
            }

            lastBounceTime = Time.time;
            if (high)
            {
                anim.SetTrigger("high");
            }
            else
            {
                anim.SetTrigger("low");
            }

            audSource.PlayOneShot(touch, 0.3f);
        }
    }

    public void move(float h, bool bJump)
    {
        if (!groundCheck)
            return;
        // Grounded is true when the segment from the body to the groundCheck child touches the
        // Ground layer.
        grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
        if (h == 0)
        {
            rgbd.AddForce(new Vector2(-rgbd.velocity.x * xDrag * Time.fixedDeltaTime, 0));
        }
        else
        {
            rgbd.AddForce(new Vector2(h * moveForce, 0));
        }

        if (anim != null)
        {
            anim.SetBool("ground", grounded);
            // Mathf.Sign returns 1 for 0, so jump is -1 only when vertical speed is below -1.
            anim.SetInteger("jump", (int)Mathf.Sign(rgbd.velocity.y + 1));
            anim.SetBool("run", h != 0);
            if (h != 0)
            {
                walkSource.volume = 0.8f;
            }
            else
            {
                walkSource.volume = 0;
            }
        }
        if (bJump)
        {
            if (grounded)
                rgbd.velocity = new Vector2(rgbd.velocity.x, jumpForce);
            else if (Time.time > lastStrikeTime + 0.167f)
            {
                lastStrikeTime = Time.time;
                execStrike();
            }
        }
    }

    public void execStrike()
    {
        anim.SetTrigger("strike");
        audSource.PlayOneShot(swoosh, 1);
        // The circle has a radius of 1.5 and is centred one unit above the player.
        Collider2D[] allCol = Physics2D.OverlapCircleAll((Vector2)transform.position + upOne, 1.5f);
        foreach (Collider2D col in allCol)
        {
            if (col.gameObject.tag == "Ball")
            {
                Vector2 dir = col.transform.position - (transform.position + Vector3.up);
                Vector2 dirNorm = dir.normalized;
                Vector2 ds = col.transform.position - (transform.position + Vector3.up * 0.5f);
                // A far ball shortens the dash by one unit, so a 1.4 offset becomes 0.4. A ball
                // already near the centre line gets no horizontal dash.
                if (dir.magnitude > 1f)
                {
                    ds -= ds.normalized;
                    if ((team == 1 && col.transform.position.x > -1) || (team == 2 && col.transform.position.x < 1))
                    {
                        ds.x = 0;
                    }
                }
                else
                {
                    ds = Vector2.zero;
                }
                bool struck = false;
                if (teamDirMod * dirNorm.x >= 0)
                {
                    // The ball must be on the player's own half, or within 0.6 past the line and
                    // above y 5.6.
                    if (col.transform.position.x * teamDirMod < 0 || (col.transform.position.x * teamDirMod < 0.6f && col.transform.position.y > 5.6f))
                    {
                        makeTrail(ds);
                        float angle = Vector2.Angle(upOne, dirNorm);
                        // Squeezes the angle from vertical: 90° becomes 90/2.5 = 36°, and 180°
                        // becomes 60°. The strike goes forward and down.
                        angle = angle / (2 + angle / 180);
                        ball.current.MakeStrike(new Vector2(teamDirMod * Mathf.Cos(angle * Mathf.Deg2Rad), -Mathf.Sin(angle * Mathf.Deg2Rad)), strenghtMod, team);
                        referee.current.ballTouch(team, this);
                        transform.Translate(ds);
                        struck = true;
                    }
                }
                // The ball is within 60° of straight up. The angle is halved, so 60° gives an
                // upward 30° strike, always aimed toward the opponent.
                if (!struck && dirNorm.y > 0.5f)
                {// strike upright over 30% include strike backward
                    makeTrail(ds);
                    float angle = Vector2.Angle(upOne, dirNorm);
                    angle /= 2;
                    ball.current.MakeStrike(new Vector2(teamDirMod * Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)), strenghtMod, team);
                    referee.current.ballTouch(team, this);
                    transform.Translate(ds);
                }
                
                // Runs for every Ball collider in range, even when neither branch struck.
                strenghtMod += 0.1f;
                updateStrenght();
                audSource.PlayOneShot(hit, 1);
            }
        }
    }

    void updateStrenght()
    {
        // For example, 0.5 + 0.3 gives 80, so the bar is 0.1 + 0.7 * 80 / 300 ≈ 0.29 wide. The
        // value is capped at 200.
        float currS = (strenghtMod + teamMod) * 100;
        if (currS > 200)
            currS = 200;
        transform.FindChild("barBG/bar").transform.localScale = new Vector3(0.1f + 0.7f * currS / 300, 0.6f, 1);
        transform.FindChild("barBG/bar").transform.localPosition = new Vector3(-0.7f + 0.7f * currS / 300, 0, 0);
    }

    public void enebleArrow(bool en)
    {
        arrow.enabled = en;
    }

    void LateUpdate()
    {
        if (Mathf.Abs(rgbd.velocity.x) > maxSpeed)
        {
            rgbd.velocity = new Vector2(Mathf.Sign(rgbd.velocity.x) * maxSpeed, rgbd.velocity.y);
        }
        // Team 1 is pushed back to x = -0.3 and team 2 to x = 0.3 whenever they cross.
        if ((team == 1 && transform.position.x > -0.3f) || (team == 2 && transform.position.x < 0.3f))
        {// ne dam mu da predje preko crte
            transform.Translate(-transform.position.x + (team == 1 ? -0.3f : 0.3f), 0, 0);
        }
        if (rgbd.velocity.y < -1)
        {
            // At vy = -5 the added force is downForce * -4, which is (0, -40).
            rgbd.AddForce(downForce * (rgbd.velocity.y + 1));
        }
    }

    void makeTrail(Vector2 ds)
    {
        if (ds != Vector2.zero)
        {// dasha
            // There is one sprite per 0.2 units plus one. A 0.5 dash gives 3 sprites at 0, 0.5 and
            // 1 of ds, with fade values 0.2, 0.5 and 0.8. tcount is a float, so 1/(tcount-1) is
            // not integer division.
            float tcount = Mathf.Floor(ds.magnitude / 0.2f) + 1;
            for (int j = 0; j < tcount; j++)
            {
                GameObject go = trailPool.getObject();
                go.transform.position = transform.position + (tcount > 1 ? (Vector3)ds * (1 / (tcount - 1) * j) : Vector3.zero);
                go.SetActive(true);
                go.GetComponent<trailFade>().startFade(0.2f + 0.6f * (tcount > 1 ? 1 / (tcount - 1) * j : 0), team == 2);
            }
        }
    }

    public void updateTeam(float mod)
    {
        // Sets teamMod outright instead of adding to it, then redraws the bar.
        teamMod = mod;
        updateStrenght();
    }

    public void resetStrenght()
    {
        strenghtMod = 0;
        teamMod = 0;
        updateStrenght();
    }

}
