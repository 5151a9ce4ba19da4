/*
 * Runs endless survival play by drawing waves at random, weighted by each wave's probability.
 * Enemies of the current wave spawn on a timer up to its scene cap, and each kill awards points. A
 * wave that is fully spawned and cleared leaves the pool, then another is drawn, and an empty pool
 * is rebuilt from ContentData. After every wavesCountToProgress draws, progress rises and scales
 * new enemies' HP and damage.
 */
using UnityEngine;
using System.Collections;

public class SurvivalWavesController : WavesController {
	
	public int wavesCountToProgress = 0;
	public int hpProgress;
	public float damageProgress;
	
	float totalProbability;
	ArrayList waves = new ArrayList();
	float time;
	int waveCount;
	int progress;
	
	
	
	void Start () {
		CreateWaveList();
		RandomWave();
	}
	
	void CreateWaveList(){
		totalProbability = 0;
		waves = new ArrayList();
		

		
		for(int i=0;i<ContentData.GetSurvivalWavesCount();i++)
		{
			
			Wave wave = new Wave(ContentData.GetSurvivalWave(i));
			waves.Add(wave);
			totalProbability += wave.GetPropability();
		}
		
		

	}
	
	void RandomWave(){
		
		// With probabilities 1 and 3 the total is 4: prob 0.5 picks the first wave and prob 2
		// picks the second.
		float prob = Random.Range(0,totalProbability);
		float current = 0;
		
		for(int i=0;i<waves.Count;i++){
			current += ((Wave)waves[i]).GetPropability();
			if(prob <= current){
				currentWaveIndex = i;
				waveCount++;
				
				// The zero check keeps the modulo below from dividing by zero when progression is
				// off.
				if(waveCount == 0 || wavesCountToProgress == 0){
					break;
				}
				
				if(waveCount % wavesCountToProgress == 0){
					progress++;
				}
								
				break;
			}
		}
	}
	
	void Update () {
		
		if(Global.gameOver){
			return;
		}
		
		time -= Time.deltaTime;
		
		// time is reset only after a successful spawn, so a blocked spawn is retried every frame.
		if(time <= 0){
			if(enemyList.Count < ((Wave)waves[currentWaveIndex]).GetMaxEnemyInScene())
			{
				// With progress 2 and hpProgress 10, each spawned enemy gets 20 extra HP.
				GameObject obj = ((Wave)waves[currentWaveIndex]).SpawnEnemy(progress * hpProgress, progress * damageProgress);
				if(obj != null){
					enemyList.Add(obj);
					time = ((Wave)waves[currentWaveIndex]).GetSpawnPeriod();
					
				}
			}
		}
		
		
	}
	
	public override void EnemyKilled (GameObject enemy)
	{
		// Only the first report of a living enemy counts, and none once the game is over.
		if(Global.gameOver || !enemyList.Contains(enemy)){
			return;
		}
		enemyList.Remove(enemy);
		PlayerController.instance.points += enemy.GetComponent<EnemyController>().points;
		
		// A wave counts as finished only when no enemies are alive and none are left to spawn.
		if(enemyList.Count == 0 && ((Wave)waves[currentWaveIndex]).GetTotalEnemyToAddCount() == 0){
			
			totalProbability -= ((Wave)waves[currentWaveIndex]).GetPropability();
			
			waves.RemoveAt(currentWaveIndex);
			
			if(waves.Count==0){
				CreateWaveList();
			}
			
			RandomWave();
			
		}
	}
}
