using UnityEngine;

public class NormalWavesController : WavesController {
	private Wave[] waves;
	
	private float time;

	private float spawnPeriod;

	void Start () {

	}

	protected override void AfterAwake () {
		LevelData level = ContentData.GetLevelData(Global.currentLevelIndex);

		// Create the wavesList according with the total count.
		waves = new Wave[level.GetWaveCount()];

		// Initialize every wave.
		for(int i=0; i<waves.Length; i++) {
			waves[i] = new Wave(level.GetWave(i));
		}
	}

	void Update () {
		if(!Global.gameOver) {
			// The counter runs down between spawns and before a new wave begins.
			time -= Time.deltaTime;

			// If the time is done and there are slots to add new enemies 
			// (or any remaining object to add on the waves) then create and add it into the scene.
			if(time <= 0 && enemyList.Count < waves[currentWaveIndex].GetMaxEnemyInScene()) {
				GameObject enemy;
				// A null result means the wave had nothing to spawn; the timer then stays expired
				// and a spawn is tried again each frame.
				enemy = waves[currentWaveIndex].SpawnEnemy(0, 0);
				
				if(enemy != null) {
					enemyList.Add(enemy);

					time = waves[currentWaveIndex].GetSpawnPeriod();
				}
			}
		}
	}

	/// <summary>
	/// Checks which enemy has been killed.
	/// </summary>
	/// <param name="enemy">The enemy killed.</param>
	public override void EnemyKilled(GameObject enemy) {
		if(!Global.gameOver) {
			enemyList.Remove(enemy);

			// Checks if the wave is over, or ready for a new one.
			if(enemyList.Count == 0 && waves[currentWaveIndex].GetTotalEnemyToAddCount() == 0) {
				currentWaveIndex++;

				// Case waves remaining, then set the time had to the new wave can start.
				if(currentWaveIndex < waves.Length) {
					// The next wave waits its own start delay before its first spawn.
					time = waves[currentWaveIndex].GetNewWavePeriod();
				} else {
					// Otherway, the game has been won.
					GameInterface.instance.Win();

					// The level index is advanced first, then saved only if it exceeds the stored
					// progress, so replaying earlier levels never lowers it.
					if(++Global.currentLevelIndex > PlayerPrefs.GetInt(Global.PlayerPrefsName.level, 0)) {
						PlayerPrefs.SetInt(Global.PlayerPrefsName.level, Global.currentLevelIndex);
					}
				}
			}

			// Updates the counter interface.
			GameInterface.instance.UpdateEnemyLeft();
		}
	}

	public override int GetEnemyLeftCount() {
		// After the last wave the index equals waves.Length, so this guard avoids indexing past
		// the array.
		if(currentWaveIndex < waves.Length) {
			int enemyLeftCount = enemyList.Count;

			// Count the remaining enemies of the current and noncurrent waves.
			for(int i=currentWaveIndex; i<waves.Length; i++) {
				enemyLeftCount += waves[i].GetTotalEnemyToAddCount();
			}
		
			return enemyLeftCount;
		}

		return 0;
	}
}
