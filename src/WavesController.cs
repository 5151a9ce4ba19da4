/*
 * Base wave controller. Awake publishes it as the static instance, initializes ContentData and
 * then runs the AfterAwake hook; it also holds the spawn points and the list of live enemies.
 */
using UnityEngine;
using System.Collections;

public class WavesController : MonoBehaviour {
	
	public static WavesController instance;
	
	public SpawnController[] spawns;
	
	
	public ArrayList enemyList = new ArrayList();
	protected int currentWaveIndex;
	
	void Awake () {
		instance = this;
		ContentData.Initialize();
		AfterAwake();
	}
	
	protected virtual void AfterAwake(){
		
	}
	
	
	public int GetWaveIndex(){
		return currentWaveIndex;
	}
	
	public virtual void EnemyKilled(GameObject enemy){
		
	}
	
	public virtual int GetEnemyLeftCount(){
		return 0;
	}
	
	
}
