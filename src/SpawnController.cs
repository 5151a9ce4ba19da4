/*
 * Moves a spawned enemy to a random point around this object, keeping its height, and registers it
 * in Navigator's shared enemy array.
 */
using UnityEngine;

public class SpawnController : MonoBehaviour {
	
	public float spawnAreaSize = 1;
	
	public void Spawn(GameObject enemy){
		Vector3 pos = transform.position + new Vector3(Random.Range(-spawnAreaSize,spawnAreaSize),0,Random.Range(-spawnAreaSize,spawnAreaSize));
		pos.y = enemy.transform.position.y;
		enemy.transform.position = pos;
		AddToNavi(enemy);
	}
	public void AddToNavi(GameObject obj){
		// The enemy takes the first null slot; if none is free it stays unregistered.
		for(int i=0;i<Navigator.enemies.Length;i++){
			if(Navigator.enemies[i] == null){
				Navigator.enemies[i] = obj;
				return;
			}
		}
	}
}
