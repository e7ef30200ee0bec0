/*
 * Reuses inactive copies of one prefab. Awake pre-creates startQuanity disabled instances.
 * getObject hands out the first inactive one, or grows the pool. changeTrail reskins every pooled
 * instance from a team's sprite folder.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectPoolScript : MonoBehaviour
{

    public GameObject pooledObject;

    private List<GameObject> objectPool;

    public int startQuanity = 1;

    void Awake()
    {
        // Must run before any getObject call. Awake guarantees this for objects in the scene.
        objectPool = new List<GameObject>();
        for (int i = 0; i < startQuanity; i++)
        {
            GameObject newObj;
            newObj = Object.Instantiate(pooledObject) as GameObject;
            newObj.SetActive(false);
            objectPool.Add(newObj);
        }
    }

    public GameObject getObject()
    {
        for (int i = 0; i < objectPool.Count; i++)
        {
            // The caller must activate the returned object. Otherwise the same one is handed out
            // again.
            if (!objectPool[i].activeInHierarchy) return objectPool[i];
        }
        GameObject newObject = Object.Instantiate(pooledObject) as GameObject;
        objectPool.Add(newObject);
        return newObject;
    }

    public void changeTrail(string tm)
    {
        Sprite[] skins = Resources.LoadAll<Sprite>("teams/" + tm);
        for (int j = 0; j < objectPool.Count; j++)
        {
            // Every pooled object gets the sprite named strike1 from the team's folder. If none
            // has that name, Array.Find returns null.
            objectPool[j].GetComponent<SpriteRenderer>().sprite = System.Array.Find(skins, item => item.name == "strike1");
        }
    }
}
