/*
 * Fills a size-by-size grid with prefab copies at integer x and z positions, each named by its
 * indices such as "3,5" and parented here; 64 gives 4096.
 */
using UnityEngine;

public class ChunkMaker : MonoBehaviour {
    public GameObject chunkPrefab;
    public int size = 64;
    
    private void Start() {
        for(int i = 0; i < size; i ++){
            for(int j = 0; j < size; j++){
                GameObject ins = (GameObject)Instantiate(chunkPrefab, new Vector3(i, 0, j), Quaternion.identity);
                ins.name = string.Format("{0},{1}", i, j);
                ins.transform.parent = transform;
            }
        }
    }
}
