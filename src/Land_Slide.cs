/*
 * Spawns up to maxStones copies of stonePrefab at this object's position, one every timeGap
 * seconds, each given a random uniform scale between stoneSize.x and stoneSize.y and destroyed
 * stoneLife seconds later.
 */
using UnityEngine;

public class Land_Slide : MonoBehaviour
{
    public GameObject stonePrefab;
    public Vector2 stoneSize;
    public int maxStones;
    public float stoneLife;
    float timer;
    public float timeGap = 1;

    // Start is called before the first frame update
    void Start()
    {
        timer = timeGap;
    }

    // Update is called once per frame
    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }

        if (timer <= 0 && maxStones > 0)
        {
            GameObject stone = Instantiate(stonePrefab,transform.position,Quaternion.identity);
            Destroy(stone,stoneLife);
            float size = Random.Range(stoneSize.x,stoneSize.y);
            Debug.Log("Spawned stone with scale "+size);
                stone.transform.localScale = new Vector3(size,size,size);
            // maxStones is used up as stones spawn, so spawning stops for good once it reaches 0.
            maxStones -= 1;
            timer = timeGap;
                        
        }
    }
}
