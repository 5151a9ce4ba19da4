/*
 * Tracks one wave's remaining enemy quotas from WaveData and spawns them one at a time by weighted
 * random choice. Each spawn loads a prefab from Resources, copies the enemy's stats onto its
 * EnemyController and hands it to a spawn point taken from WavesController.instance. Weights and
 * counters shrink as quotas run out, so GetTotalEnemyToAddCount reaching zero means nothing is
 * left to spawn.
 */
using UnityEngine;
using System.Collections;

public class Wave{
	
	WaveData waveData;
	ArrayList enemies = new ArrayList();
	int totalProbability;
	int totalEnemyToAddCount;
	
	/// <summary>
	/// Enemy is a struct, so a copy read from the list must be written back after it changes.
	/// </summary>
	struct Enemy{
		public int enemiesToAdd;
		public EnemyData enemyData;
	}
	
	
	public Wave(WaveData data){
		
		waveData = data;
		for(int i=0;i<waveData.GetEnemiesCount();i++){
			
			totalProbability += waveData.GetEnemy(i).GetSpawnProbability();
			totalEnemyToAddCount += waveData.GetEnemy(i).GetEnemyCount();
			
			Enemy enemy = new Enemy();
			enemy.enemiesToAdd = waveData.GetEnemy(i).GetEnemyCount();
			enemy.enemyData = waveData.GetEnemy(i);
			
			enemies.Add(enemy);
		}
	}
	
	public float GetSpawnPeriod(){
		return waveData.GetSpawnPeriod();
	}
	public float GetPropability(){
		return waveData.GetProbability();
	}
	public float GetNewWavePeriod(){
		return waveData.GetNewWavePeriod();
	}
	public int GetMaxEnemyInScene(){
		return waveData.GetMaxEnemyInScene();
	}
	
	public int GetTotalEnemyToAddCount(){
		return totalEnemyToAddCount;
	}
	
	public GameObject SpawnEnemy(int extraHP = 0, float extraDamage = 0){
		
		if(totalEnemyToAddCount == 0){
			return null;
		}
		
		// Random.Range on ints excludes the upper bound: with weights 2 and 5, prob 0 to 1 picks
		// the first entry and 2 to 6 the second.
		int prob = Random.Range(0,totalProbability);
		int current = 0;
		
		for(int i=0;i<enemies.Count;i++){
			Enemy e = (Enemy)enemies[i];
			current += e.enemyData.GetSpawnProbability();
			if(prob < current){
				
				if(e.enemiesToAdd > 0){
					
					int index = e.enemyData.GetSpawnID(Random.Range(0,e.enemyData.GetSpawnCount()));
					// An out-of-range spawn index returns null without using up the quota.
					if(index >= WavesController.instance.spawns.Length){
						return null;
					}
					string path = "Prefabs/Enemies/Zombie";
					path += e.enemyData.GetEnemyID().ToString();
					GameObject obj = (GameObject)Object.Instantiate(Resources.Load<GameObject>(path));
					EnemyController enemyController = obj.GetComponent<EnemyController>();
					enemyController.attackPeriod = e.enemyData.GetAttackPeriod();
					enemyController.damage = e.enemyData.GetDamage() + extraDamage;
					enemyController.hp = e.enemyData.GetHP() + extraHP;
					enemyController.speed = e.enemyData.GetSpeed();
					enemyController.attackDistance = e.enemyData.GetAttackDistance();
					enemyController.points = e.enemyData.GetPoints();
					
					WavesController.instance.spawns[index].Spawn(obj);
					
					totalEnemyToAddCount--;
					e.enemiesToAdd--;
					// Exhausted entries and their weight are removed so later draws cannot land on
					// them.
					if(e.enemiesToAdd == 0){
						totalProbability -= e.enemyData.GetSpawnProbability();
						enemies.RemoveAt(i);
					}else{
						enemies[i] = e;
					}
					return obj;
				}else{
					break;
				}
				
			}
		}
		return null;
	}
}
