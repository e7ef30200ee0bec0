/*
 * When enabled, sets this Image to the sprite named "idle1" for player slot ind. The sprite comes
 * from the "teams/empty" resources when that slot's randomSkins flag is set. Otherwise it comes
 * from the atlas of the changeTeam component on the matching red or blue player object. Slots 3
 * and 4 first apply a skin index stored in PlayerPrefs. Slots 1 and 3 set
 * changeTeam.changingPlayerInd and show the child Image, while slots 2 and 4 make it transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerOpen : MonoBehaviour
{
    /// <summary>
    /// Values 1 to 4 pick a slot. Any other value matches no case and changes nothing.
    /// </summary>
    public int ind=1;

    void OnEnable()
    {
        // Slot ind uses path ind - 1: red players for slots 1 and 2, blue players for slots 3 and
        // 4.
        string[] playersG = { "redOne/body/Sprite", "redTwo/body/Sprite", "blueOne/body/Sprite", "blueTwo/body/Sprite" };
        // The if guards the whole switch, so nothing happens until staticGameSettings._this
        // exists.
        if (staticGameSettings._this)
        switch (ind)
        {
            case 1:
                changeTeam.changingPlayerInd = 1;
                if (staticGameSettings._this.randomSkins[0])
                {
                    Sprite[] atlas1 = Resources.LoadAll<Sprite>("teams/empty");
                    // Array.Find returns null when no sprite is named "idle1", which leaves the
                    // Image with no sprite.
                    GetComponent<Image>().sprite = System.Array.Find<Sprite>(atlas1, delegate (Sprite item) { return item.name == "idle1"; });
                }
                else {

                    changeTeam chTeam = GameObject.Find(playersG[0]).GetComponent<changeTeam>();
                    GetComponent<Image>().sprite = System.Array.Find<Sprite>(chTeam.atlas, delegate (Sprite item) { return item.name == "idle1"; });
                }
                transform.Find("Image").GetComponent<Image>().color = Color.white;
                break;
            case 2:
                if (staticGameSettings._this.randomSkins[1])
                {
                    Sprite[] atlas1 = Resources.LoadAll<Sprite>("teams/empty");
                    GetComponent<Image>().sprite = System.Array.Find<Sprite>(atlas1, delegate (Sprite item) { return item.name == "idle1"; });
                }
                else { 
                changeTeam chTeam = GameObject.Find(playersG[1]).GetComponent<changeTeam>();
                GetComponent<Image>().sprite = System.Array.Find<Sprite>(chTeam.atlas, delegate (Sprite item) { return item.name == "idle1"; });
                }
                // Alpha 0 hides the child image in even slots while keeping it active.
                transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 0);
                break;
            case 3:
                changeTeam.changingPlayerInd = 3;
                if (staticGameSettings._this.randomSkins[2])
                {
                    Sprite[] atlas1 = Resources.LoadAll<Sprite>("teams/empty");
                    GetComponent<Image>().sprite = System.Array.Find<Sprite>(atlas1, delegate (Sprite item) { return item.name == "idle1"; });
                }
                else {
                    changeTeam chTeam = GameObject.Find(playersG[2]).GetComponent<changeTeam>();
                    // Returns 1 when the key is missing. A stored negative skips setOnLoadSkin,
                    // which otherwise runs before the atlas is read.
                    int a = PlayerPrefs.GetInt("CurrentPlayer3", 1);
                    if (a >= 0)
                    {
                        chTeam.setOnLoadSkin(a);
                    }
                    GetComponent<Image>().sprite = System.Array.Find<Sprite>(chTeam.atlas, delegate (Sprite item) { return item.name == "idle1"; });
                }
                transform.Find("Image").GetComponent<Image>().color = Color.white;
                break;
            case 4:
                if (staticGameSettings._this.randomSkins[3])
                {
                    Sprite[] atlas1 = Resources.LoadAll<Sprite>("teams/empty");
                    GetComponent<Image>().sprite = System.Array.Find<Sprite>(atlas1, delegate (Sprite item) { return item.name == "idle1"; });
                }
                else { 
                changeTeam chTeam = GameObject.Find(playersG[3]).GetComponent<changeTeam>();
                // Slot 4 uses its own key, with the same default and negative check as slot 3.
                int a = PlayerPrefs.GetInt("CurrentPlayer4", 1);
                if (a >= 0)
                {
                    chTeam.setOnLoadSkin(a);
                }
                  GetComponent<Image>().sprite = System.Array.Find<Sprite>(chTeam.atlas, delegate (Sprite item) { return item.name == "idle1"; });
                }
                transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 0);
                break;
        }
    }
}
