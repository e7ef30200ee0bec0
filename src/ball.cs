/*
 * Runs the single game ball. It floats with no gravity until a strike serves it, then takes
 * gravity and reacts to contacts with players, ground, edges and the net. A player contact only
 * records the player and sets a flag, and the next FixedUpdate applies the bounce. While play is
 * on, ground contacts call referee.current.scoreTeam with the opposite of the ball's current half,
 * which checkPitchSide updates every physics step. Each team's strike bonus grows by 0.1 per
 * strike and resets on serve, after a point, or when a bounce carries the ball across the middle.
 */
using UnityEngine;
using System.Collections;

public class ball : MonoBehaviour {

    private Rigidbody2D rgbd;
    /// <summary>
    /// Points at the ball whose Awake ran last, so other scripts can reach it without a lookup.
    /// </summary>
    public static ball current;
    public float power = 60;
    /// <summary>
    /// Base strike force, which MakeStrike scales by 1 plus the team bonus plus the caller's
    /// modifier.
    /// </summary>
    public float strikePower = 100;
    private bool isPlaying;
    public bool bPlay{ get {return isPlaying;}}
    /// <summary>
    /// A strike starts a rally only while isPlaying is false and this is true; waitForServe sets it
    /// again after a point.
    /// </summary>
    public bool serveReady = true;

    private Transform middle;

    private Transform spr;

    private bool animationFlag;

    private Animator anim;

    /// <summary>
    /// Strike bonuses: redMod is for team 1 and blueMod for the other team.
    /// </summary>
    private float redMod;
    private float blueMod;
    /// <summary>
    /// True after a body bounce and false after a strike; checkPitchSide clears a bonus only when a
    /// bounce carries the ball across the middle.
    /// </summary>
    private bool lastTouchIsBounce;
    private int lastTeamTouch;

    public AudioClip hitSound;
    public AudioSource audSource;

    private bool MultiAuthorityChecked;

    void Awake(){
        rgbd = GetComponent<Rigidbody2D>();
        current = this;
        rgbd.gravityScale = 0;
        middle = GameObject.Find("middle").transform;
        spr = transform.FindChild("sprite");
        anim = GetComponent<Animator>();
        anim.SetFloat("animSpeed", 0);
        // Replaces any inspector value with the main camera's AudioSource, so every hit sound
        // plays from there.
        audSource = Camera.main.GetComponent<AudioSource>();
    }

    void Update(){

        // Keeps the sprite child unrotated whatever the body does, so the visible spin comes only
        // from the animator speed.
        spr.rotation = Quaternion.identity;

        // Bounce and MakeStrike set the flag, so the spin speed is recomputed once after each
        // change of velocity.
        if(animationFlag){
            updateRotationSpeed();
        }
    }

    void FixedUpdate(){

        checkPitchSide();
        if(bouceFlag){
            Bounce();
        }
        // This is sampled before the physics step, so the collision callbacks that follow see
        // whether the ball was falling before the contact. Falling with an upward velocity now
        // means the contact has just thrown the ball back up.
        goingDown = rgbd.velocity.y < 0;
    }

    public bool leftPitchSide = true;
    /// <summary>
    /// waitForServe parks the ball this far below the serve point before moving it back.
    /// </summary>
    Vector3 oneDown = new Vector3(0, -1000, 0);
    void checkPitchSide(){
        bool nPitchSide = transform.position.x < middle.position.x;
        // For example, a team 1 bounce carries the ball from the left half to the right, so redMod
        // drops to 0 and its strength display resets; a strike that crosses the middle resets
        // nothing.
        if(nPitchSide != leftPitchSide && lastTouchIsBounce){
            if(lastTeamTouch == 1){
                redMod = 0;
                input.current.resetStrenght();
            }else{
                blueMod = 0;
                enemy.current.resetStrenght();
            }
        }
        leftPitchSide = nPitchSide;
    }

    public float veloY(){
        return rgbd.velocity.y;
    }

    public float veloX(){
        return rgbd.velocity.x;
    }

    public float getGravity(){
        return rgbd.gravityScale;
    }

    bool goingDown;
    Vector2 beforeNet;
    void OnCollisionEnter2D(Collision2D col){
        // Any contact turns gravity on at scale 1, including net contacts and contacts before a
        // serve; MakeStrike later sets its own scale.
        rgbd.gravityScale = 1;
        if(isPlaying){
            if(col.gameObject.tag == "Player"){
                bounceObj = col.gameObject;
                bouceFlag = true;
                if(goingDown){
                    if(rgbd.velocity.y > 0){
                        // The ball was falling and now rises off a player, so a ground collider
                        // within 0.5 units means it also touched the floor, and scoreTeam is
                        // called.
                        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 0.5f);
                        foreach (var item in cols)
                        {
                            if(item.gameObject.tag == "Ground"){
                                referee.current.scoreTeam(!leftPitchSide);
                                audSource.PlayOneShot(hitSound, 1);
                                Debug.Log("player ground hit");
                            }
                        }
                    }
                }
                
            }else if(col.gameObject.tag == "Ground"){
                referee.current.scoreTeam(!leftPitchSide);
                audSource.PlayOneShot(hitSound, 1);
            }else if(col.gameObject.tag == "Edge"){
                // When an edge hit turns a falling ball upward, the check looks slightly wider,
                // 0.52 units. A player found there becomes the bounce target through its root
                // object, and ground found there scores. Every other edge contact only plays the
                // half-volume hit.
                if(goingDown){
                    if(rgbd.velocity.y > 0){
                        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 0.52f);
                        foreach (var item in cols)
                        {
                            if(item.gameObject.tag == "Player"){
                                bounceObj = item.transform.root.gameObject;
                                bouceFlag = true;
                                audSource.PlayOneShot(hitSound, 0.5f);
                                Debug.Log("edge and player hit " + bounceObj.name);
                            }else if(item.gameObject.tag == "Ground"){
                                referee.current.scoreTeam(!leftPitchSide);
                                audSource.PlayOneShot(hitSound, 1);
                                Debug.Log("edge ground hit");
                            }
                        }
                    }else{
                        audSource.PlayOneShot(hitSound, 0.5f);
                    }
                }else{
                    audSource.PlayOneShot(hitSound, 0.5f);
                }
            }
        }
        if(col.gameObject.tag == "Net"){
            if(rgbd.velocity.magnitude > 1){

                bool awayFromNet = (leftPitchSide && rgbd.velocity.x < 0) ||
                            (!leftPitchSide && rgbd.velocity.x > 0);

                // Example on the left half: (4, 3) heads toward the net and becomes (0.8, 0.3),
                // and (4, -3) becomes (0.8, -3), because only upward speed drops to a tenth. (-4,
                // 3) moves away, so it keeps x = -4 and its y still drops to 0.3.
                rgbd.velocity = new Vector2(rgbd.velocity.x * (awayFromNet ? 1 : 0.2f), Mathf.Min(rgbd.velocity.y, Mathf.Abs(rgbd.velocity.y*0.1f)));
                audSource.PlayOneShot(hitSound, 0.2f);
            }
        }
        
    }

    /// <summary>
    /// Player object of the pending bounce; Bounce reads its playerControl, so that object must
    /// carry one.
    /// </summary>
    GameObject bounceObj;
    bool bouceFlag;

    void Bounce(){
        lastTouchIsBounce = true;
        rgbd.velocity = Vector2.zero;

        // Example: with the ball 1 unit right of the player, (1, 1.5) normalizes to about (0.55,
        // 0.83), and power 60 gives a force of about (33, 50).
        Vector2 dv = (new Vector3(0, 1.5f, 0) + (transform.position - bounceObj.transform.position)).normalized;

        rgbd.AddForce(dv * power);

        playerControl pc = bounceObj.GetComponent<playerControl>();

        // tx mirrors the x test: the second argument is true when the ball is left of the player
        // for team 1, or right of the player for other teams.
        int tx = pc.team == 1 ? 1 : -1;
        lastTeamTouch = pc.team;
        pc.playBounce((transform.position.y > pc.transform.position.y + 0.2f),
                        ((tx * transform.position.x) < (tx * pc.transform.position.x)));

        // Parsed as leftPitchSide == (x > 0): the player's velocity is added when the ball is on
        // the left and the player moves right, or when the ball is on the right and the player
        // does not.
        if(leftPitchSide == pc.rgbd.velocity.x > 0){
            rgbd.AddForce(pc.rgbd.velocity);
        }
        referee.current.ballTouch(pc.team, pc);
        bouceFlag = false;

        animationFlag = true;
    }

    public void MakeStrike(Vector2 vec, float mod, int team){
        lastTouchIsBounce = false;
        // When idle and serveReady, a strike serves and clears both bonuses; when idle and not
        // serveReady, only the spin flag and lastTouchIsBounce change.
        if(!isPlaying && serveReady){
            isPlaying = true;
            serveReady = false;
            rgbd.gravityScale = 2.5f;
            redMod = 0;
            blueMod = 0;
        }
        if(isPlaying){
            rgbd.velocity = Vector2.zero;
            float tMod = team == 1 ? redMod : blueMod;
            // Example: redMod 0.2 and mod 0.1 give a factor of 1.3, so the force is vec * 130 and
            // gravity is 2.5 * 1.6 = 4, which makes stronger strikes fall faster.
            rgbd.AddForce(vec * strikePower * (1 + tMod + mod));
            rgbd.gravityScale = 2.5f * (1 + 2 * (tMod + mod));
            if(team == 1){
                redMod += 0.1f;
                input.current.updateStrenght(redMod);
            }else{
                blueMod += 0.1f;
                enemy.current.updateStrenght(blueMod);
            }
        }
        animationFlag = true;
    }

    public void pointScored(Vector3 pos){
        isPlaying = false;
        StartCoroutine(waitForServe(pos));
    }

    void updateRotationSpeed(){
        animationFlag = false;
		// The spin follows horizontal speed with the opposite sign, so vx = 4 gives -1;
		// Mathf.Sign(0) is 1, so a ball with no x speed spins at 0.5.
		float animSpeed = Mathf.Sign(-rgbd.velocity.x) * (0.5f + Mathf.Abs(rgbd.velocity.x) / 8);
		anim.SetFloat("animSpeed", animSpeed);
    }

    IEnumerator waitForServe(Vector3 pos){
        yield return new WaitForSeconds(1.5f);
        rgbd.velocity = Vector2.zero;
        rgbd.gravityScale = 0;
        // The ball waits far below the court with gravity off, and serveReady is already true
        // during the second wait.
        transform.position = pos + oneDown;
        serveReady = true;
        yield return new WaitForSeconds(1f);
        anim.SetFloat("animSpeed", 0);
        redMod = 0;
        blueMod = 0;
        input.current.resetStrenght();
        enemy.current.resetStrenght();
        transform.position = pos;
    }

    float newSign(float num){
        if(num > 0){
            return 0.5f;
        }else if(num < 0){
            return -0.5f;
        }
        return 0;
    }
}
