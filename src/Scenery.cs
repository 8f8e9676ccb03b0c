/*
 * Builds pools at start for the walking ground and for tall, medium and short items, all inactive
 * and parented to this object. Each physics step it switches off walking-ground pieces that lie
 * far enough behind the main camera. Disabling this object hides all of its direct children.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scenery : MonoBehaviour
{
    public List<GameObject> groundWalk;
    public List<GameObject> grounds;
    public List<GameObject> layer01;
    public List<GameObject> layer02;

    /*
         Itens
     */
    public List<Items> tallItems;
    public List<Items> mediumItems;
    public List<Items> shortItems;

    public Items[] tallItemsPrefab;
    public Items[] mediumItemsPrefab;
    public Items[] shortItemsPrefab;

    public GameObject groundWalkPrefab;
    public GameObject groundPrefab;
    public GameObject layer01Prefab;
    public GameObject layer02Prefab;

    public float timeSpawnGroundWalk;
    public float timeSpawnGround;
    public float timeSpawnLayer01;
    public float timeSpawnLayer02;

    public float xIncreaseGroundWalk;
    public float xIncreaseGround;
    public float xIncreaseLayer01;
    public float xIncreaseLayer02;

    /// <summary>
    /// Element 0 is the distance behind the camera at which walking-ground pieces are switched off.
    /// </summary>
    public float[] positionCameraDisableGameObjects;

    public float[] positionSpawnY;
    /// <summary>
    /// Also bounds the off-camera loop, so groundWalk must hold at least this many entries.
    /// </summary>
    public int groundWalkLength;
    public int groundLength;
    public int layer01Length;
    public int layer02Length;
    public int tallLength;
    public int mediumLength;
    public int shortLength;

    public bool randomLayer01;
    public Vector2 xIncreaseLayer01Random;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < groundWalkLength; i++)
        {
            GameObject temp = Instantiate(groundWalkPrefab);
            temp.SetActive(false);
            temp.transform.parent = gameObject.transform;

            groundWalk.Add(temp);
        }

        // Each round clones every tall prefab once, so the pool holds tallLength times
        // tallItemsPrefab.Length items in repeating prefab order: 3 rounds of 2 prefabs give 6
        // items.
        for (int i = 0; i < tallLength; i++)
        {
            for (int j = 0; j < tallItemsPrefab.Length; j++)
            {
                Items item = Instantiate(tallItemsPrefab[j]) as Items;
                item.gameObject.SetActive(false);
                // Parenting to this object is what lets OnDisable reach the pooled items.
                item.transform.parent = gameObject.transform;

                tallItems.Add(item);
            }
        }

        for (int i = 0; i < mediumLength; i++)
        {
            for (int j = 0; j < mediumItemsPrefab.Length; j++)
            {
                Items item = Instantiate(mediumItemsPrefab[j]) as Items;
                item.gameObject.SetActive(false);
                item.transform.parent = gameObject.transform;

                mediumItems.Add(item);
            }
        }

        for (int i = 0; i < shortLength; i++)
        {
            for (int j = 0; j < shortItemsPrefab.Length; j++)
            {
                Items item = Instantiate(shortItemsPrefab[j]) as Items;
                item.gameObject.SetActive(false);
                item.transform.parent = gameObject.transform;

                shortItems.Add(item);
            }
        }
    }

    void FixedUpdate()
    {
        CheckItensOutCamera();
    }

    private void CheckItensOutCamera()
    {
        // Only the walking-ground pool is checked here.
        for (int i = 0; i < groundWalkLength; i++)
        {
            // With the camera at x 20 and an offset of 15, pieces left of x 5 are switched off.
            if (groundWalk[i].transform.position.x < Camera.main.transform.position.x - positionCameraDisableGameObjects[0])
            {
                groundWalk[i].SetActive(false);
            }
        }
    }

    public void OnDisable()
    {
        // Iterating a Transform yields only its direct children; deeper objects go inactive with
        // their parents.
        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(false);
        }
    }
}
