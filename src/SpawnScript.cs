using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps separate pools of 15 square and 15 triangle enemies and spawns one at its own position
/// each time the timer passes spawnTime, which shortens over time. Enemies may also ask for a copy
/// to be spawned at their position. Each frame, enemies that deactivated themselves go back into
/// the pool of their shape.
/// </summary>
public class SpawnScript : MonoBehaviour {
    private List<GameObject> objPoolSquare;
    private List<GameObject> objPoolTriangle;
    private List<GameObject> activeEnemies;
    /// <summary>
    /// isSquare runs parallel to activeEnemies; both lists must be added to and removed from at the
    /// same index.
    /// </summary>
    private List<bool> isSquare;
    public GameObject enemy;
    public GameObject enemyTriangle;
    private float timer;
    Transform target;
    float spawnTime = 14;
	// Use this for initialization
	void Start () {
        target = GameObject.FindGameObjectWithTag("Player").transform;
        objPoolSquare = new List<GameObject>();
        objPoolTriangle = new List<GameObject>();
        isSquare = new List<bool>();
        activeEnemies = new List<GameObject>();
        for (int i = 0; i < 15; i++)
        {
            GameObject obj = Instantiate(enemy);
            obj.SetActive(false);
            objPoolSquare.Add(obj);
        }
        for (int i = 0; i < 15; i++)
        {
            GameObject obj = Instantiate(enemyTriangle);
            obj.SetActive(false);
            objPoolTriangle.Add(obj);
        }
        // The timer starts 2 to 5 seconds in, so the first spawn comes 9 to 12 seconds after
        // start.
        timer = Random.Range(2f, 5f);
    }
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
        if(timer > spawnTime)
        {
            timer -= spawnTime;
            // The interval drops 0.3 s per spawn from 14 and stops at 2.9, after 37 spawns.
            if (spawnTime > 3f)
                spawnTime -= 0.3f;
            if(Random.Range(0f,1f) > 0.5f)
            {
                SpawnEnemy(true);
            }
            else
            {
                SpawnEnemy(false);
            }
        }

        for (int i = 0; i < activeEnemies.Count; i++)
        {
            if (!activeEnemies[i].activeSelf)
            {
                if (isSquare[i])
                    objPoolSquare.Add(activeEnemies[i]);
                else
                    objPoolTriangle.Add(activeEnemies[i]);
                activeEnemies.RemoveAt(i);
                isSquare.RemoveAt(i);
            }
        }
	}

    void SpawnEnemy(bool square)
    {
        GameObject obj = GetNext(square);
        // With that shape's pool empty, no enemy spawns.
        if (obj == null)
            return;
        activeEnemies.Add(obj);
        isSquare.Add(square);
        obj.SetActive(true);
        obj.GetComponent<EnemyScript>().Init(this, transform, target);
    }

    public void SpawnEnemy(EnemyScript me)
    {
        // The copy takes the caller's shape and position.
        GameObject obj = GetNext(me.isBox);
        if (obj == null)
            return;
        activeEnemies.Add(obj);
        isSquare.Add(me.isBox);
        obj.SetActive(true);
        obj.GetComponent<EnemyScript>().Init(this, me.transform, target);
    }

    private GameObject GetNext(bool square)
    {
        if(square)
        {
            // Pools are taken from the front.
            if(objPoolSquare.Count > 0)
            {
                GameObject obj = objPoolSquare[0];
                objPoolSquare.RemoveAt(0);
                return obj;
            }
        }
        else
        {
            if (objPoolTriangle.Count > 0)
            {
                GameObject obj = objPoolTriangle[0];
                objPoolTriangle.RemoveAt(0);
                return obj;
            }
        }
        return null;
    }
}
