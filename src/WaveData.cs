/*
 * Parses one tab-separated wave line into its timing values and the list of enemy entries that
 * will appear in it.
 */
using System;
using System.Collections;

public class WaveData
{
    private float newWavePeriod;
    private float spawnPeriod;
	private float probability;
	private int maxEnemyInScene;
	private ArrayList enemies = new ArrayList();

    public WaveData()
    {
    }

	public void Initialize(string data)
	{
		// Column 0 is skipped. Columns 1 to 4 hold probability, spawn period, new-wave period and
		// the enemy cap.
		string[] columns = data.Split('\t');
		float.TryParse(columns[1], out this.probability);
		float.TryParse(columns[2], out this.spawnPeriod);
		float.TryParse(columns[3], out this.newWavePeriod);
		int.TryParse(columns[4], out this.maxEnemyInScene);
		
		// Enemies follow in groups of ten from column 5, so a 25-column line yields groups at 5
		// and 15. A group whose count is zero or less, or unparsable, is dropped.
		for (int i = 5; i < columns.Length - 2; i += 10)
		{
			int count;
			int.TryParse(columns[i + 1], out count);
			if (count > 0)
			{
				EnemyData enemy = new EnemyData(columns[i], columns[i + 1], columns[i + 2], columns[i + 3], columns[i + 4], columns[i + 5], columns[i + 6], columns[i + 7], columns[i + 8], columns[i + 9]);
				this.enemies.Add(enemy);
			}
		}
	}

	public float GetSpawnPeriod()
	{
		return this.spawnPeriod;
	}

	public float GetNewWavePeriod()
    {
		return this.newWavePeriod;
    }

	public float GetProbability()
	{
		return this.probability;
	}

	public int GetMaxEnemyInScene()
    {
		return this.maxEnemyInScene;
    }

	public int GetEnemiesCount()
	{
		return this.enemies.Count;
	}

	public EnemyData GetEnemy(int index)
    {
        if (index >= 0 && index < this.enemies.Count)
        {
            return (EnemyData)this.enemies[index];
        }
        return null;
    }
}
