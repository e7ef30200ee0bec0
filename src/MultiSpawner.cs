/*
 * Sets up a networked match when the local player starts. With no MultiBall present, the client
 * asks the server for the ball and the red pair; otherwise it asks for the blue pair. Either way
 * it binds MultiInput to its team's two players. It then skins all four player sprites and sends
 * the ball to the red serve. The Cmd methods run on the server, which spawns objects with
 * authority given to this player's object.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MultiSpawner : NetworkBehaviour {

    public GameObject multiBallPrefab;
    public GameObject multiP1Prefab;
    public GameObject multiP2Prefab;
    public GameObject multiE1Prefab;
    public GameObject multiE2Prefab;
    public GameObject testObj;

    public override void OnStartLocalPlayer()
    {        
        if (!MultiBall.current)
        {            
            CmdNewMultiBall();
            CmdNewP1();            

            GameObject t1p1 = GameObject.Find("redOne");
            GameObject t1p2 = GameObject.Find("redTwo");
            MultiInput m1 = GameObject.Find("Input").GetComponent<MultiInput>();
            // Binding is skipped when either named player is not found in the scene.
            if (t1p1 && t1p2) {
                m1.playerOne = t1p1.GetComponent<MultiPlayerControl>();
                m1.playerTwo = t1p2.GetComponent<MultiPlayerControl>();
            }            
        }
        else
        {            
            CmdNewP2();
            GameObject t2p1 = GameObject.Find("blueOne");
            GameObject t2p2 = GameObject.Find("blueTwo");
            MultiInput m1 = GameObject.Find("Input").GetComponent<MultiInput>();
            if (t2p1 && t2p2)
            {
                m1.playerOne = t2p1.GetComponent<MultiPlayerControl>();
                m1.playerTwo = t2p2.GetComponent<MultiPlayerControl>();
            }
        }

        if (MultiBall.current) {
            MultiBall.current.AddNewPlayer();
        }
        staticGameSettings.isCup = false;

        // Index i pairs these sprite paths with randomSkins[i] and the key CurrentPlayer(i+1), so
        // slots 0 and 1 are red and 2 and 3 are blue.
        string[] playerObjs = new string[] { "redOne/body/Sprite", "redTwo/body/Sprite", "blueOne/body/Sprite", "blueTwo/body/Sprite" };
        for (int i = 0; i < 4; i++)
        {
            if (staticGameSettings._this.randomSkins[i])
            {
                int r = Random.Range(0, staticGameSettings._this.availablePlayers.Count);
                if (GameObject.Find(playerObjs[i]))
                {
                    changeTeam c_t = GameObject.Find(playerObjs[i]).GetComponent<changeTeam>();
                    c_t.setRandSkin(staticGameSettings._this.availablePlayers[r]);
                }
            }
            else
            {
                // The default is 0 for CurrentPlayer1 and CurrentPlayer2 and 1 for CurrentPlayer3
                // and CurrentPlayer4; for example, i=2 reads CurrentPlayer3 and falls back to 1. A
                // negative saved value picks a random available skin instead.
                int cp = PlayerPrefs.GetInt("CurrentPlayer" + (i + 1), i + 1 < 3 ? 0 : 1);
                if (GameObject.Find(playerObjs[i]))
                {
                    changeTeam c_t = GameObject.Find(playerObjs[i]).GetComponent<changeTeam>();
                    if (cp < 0)
                    {
                        int r = Random.Range(0, staticGameSettings._this.availablePlayers.Count);
                        c_t.setRandSkin(staticGameSettings._this.availablePlayers[r]);
                    }
                    else
                    {
                        c_t.setSkin(cp);
                    }
                }
            }
        }

        if (MultiBall.current)
        {
            // Shifts the ball 1000 units down before pointScored is given the red serve position.
            MultiBall.current.transform.position += new Vector3(0f, -1000f, 0f);
            if (MultiBall.current.isActiveAndEnabled)
            {
                MultiBall.current.pointScored(MultiReferee.current.redServe.position);
            }
        }

        MultiInput.current.MultiSpawnerObject = gameObject;
        // Sets the time scale back to 1 so the match runs at normal speed, whatever scale was set
        // before.
        Time.timeScale = 1f;
    }

    void Update()
    {
        // Only the owning client's instance reads input, so pressing space sends one command from
        // the local player.
        if (!isLocalPlayer)
        {
            return;
        }

        if (Input.GetKeyDown("space"))
        {            
            CmdTestMulti();
        }
    }

    [Command] //simple test spawner
    void CmdTestMulti()
    {
        // Places testObj at a random x between -5 and 5 and y between 3 and 8, then replicates it
        // to the clients.
        var g = (GameObject)Instantiate(
            testObj,
            new Vector3(Random.Range(-5f, 5f), Random.Range(3f, 8f), 0),
            Quaternion.identity);
        NetworkServer.Spawn(g);
    }

    [Command]
    void CmdNewMultiBall() {
        var t = (GameObject)Instantiate(
            multiBallPrefab,
            new Vector3(0, -1000, 0),
            Quaternion.identity);
        NetworkServer.Spawn(t);       
    }
    [Command]
    void CmdNewP1() {        
        var t = (GameObject)Instantiate(
            multiP1Prefab,
            new Vector3(-6f, 3.27f, 0),
            Quaternion.identity);
        // OnStartLocalPlayer and the skin paths look these players up by the names redOne and
        // redTwo.
        t.name = "redOne";
        var r = (GameObject)Instantiate(
            multiP2Prefab,
            new Vector3(-8f, 3.27f, 0),
            Quaternion.identity);
        r.name = "redTwo";
        // Authority goes to the client that owns this spawner object, so that client controls both
        // red players.
        NetworkServer.SpawnWithClientAuthority(t, gameObject);
        NetworkServer.SpawnWithClientAuthority(r, gameObject);
    }

    [Command]
    void CmdNewP2() {
        // Mirror of CmdNewP1 for the right side, with blue players at x=6 and x=8 named blueOne
        // and blueTwo.
        var t = (GameObject)Instantiate(
            multiE1Prefab,
            new Vector3(6f, 3.27f, 0),
            Quaternion.identity);
        t.name = "blueOne";
        var r = (GameObject)Instantiate(
            multiE2Prefab,
            new Vector3(8f, 3.27f, 0),
            Quaternion.identity);
        r.name = "blueTwo";
        NetworkServer.SpawnWithClientAuthority(t, gameObject);
        NetworkServer.SpawnWithClientAuthority(r, gameObject);
       
    }
}
