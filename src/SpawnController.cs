/*
 * Spawns Enemy at a random entry of pos every rateSpawn seconds while GameController.EnemyCount is
 * below maxSpawn.
 */
using UnityEngine;

public class SpawnController : MonoBehaviour {

    public Transform[] pos;
    public GameObject Enemy;
    public float rateSpawn;
    public int maxSpawn;

    private float timSpawn;

    // Use this for initialization
    void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
        timSpawn += 1 * Time.deltaTime;
        if (maxSpawn > GameController.instace.EnemyCount && timSpawn > rateSpawn)
        {
            // The timer is reset only on a spawn. At the cap it keeps growing, so a replacement
            // appears as soon as an enemy's count is released.
            timSpawn = 0;
            int rPos = Random.Range(0, pos.Length);
            Instantiate(Enemy, pos[rPos].position, pos[rPos].rotation);
           
        }
    }
}
