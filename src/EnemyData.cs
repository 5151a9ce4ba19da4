/*
 * Holds one enemy entry of a wave, parsed from the ten text columns that WaveData passes in and
 * exposed through read-only getters.
 */
using System;

public class EnemyData
{
	private int enemyID;
    private int enemyCount;
	private int spawnProbability;
    private int hp;
    private float speed;
    private float attackPeriod;
    private float damage;
    private float attackDistance;
    private int[] spawnID;
    private int points;

    /// <summary>
    /// attPeriod comes before attackDist in the argument order, matching offsets 6 and 7 of each
    /// column group in WaveData.
    /// </summary>
    public EnemyData(string id, string count, string probability, string hp, string dmg, string speed, string attPeriod, string attackDist, string spawn, string pnt)
    {
        // Each TryParse leaves its field at 0 when the text is empty or malformed, and the floats
        // parse with the current culture's decimal separator.
        int.TryParse(id, out this.enemyID);
        int.TryParse(count, out this.enemyCount);
        int.TryParse(probability, out this.spawnProbability);
        int.TryParse(hp, out this.hp);
        float.TryParse(dmg, out this.damage);
        float.TryParse(speed, out this.speed);
        float.TryParse(attackDist, out this.attackDistance);
        float.TryParse(attPeriod, out this.attackPeriod);
        int.TryParse(pnt, out this.points);
        // spawn is a semicolon list: "2;5" gives {2, 5}, and an empty string still gives one
        // entry, 0.
        string[] spawnIDs = spawn.Split(';');
        this.spawnID = new int[spawnIDs.Length];
        for (int i = 0; i < spawnIDs.Length; i++)
        {
            int.TryParse(spawnIDs[i], out this.spawnID[i]);
        }
    }

    public int GetEnemyID()
    {
        return this.enemyID;
    }

    public int GetEnemyCount()
    {
        return this.enemyCount;
    }

	public int GetSpawnProbability()
	{
		return this.spawnProbability;
	}

    public int GetHP()
    {
        return this.hp;
    }

    public float GetSpeed()
    {
        return this.speed;
    }

    public float GetAttackPeriod()
    {
        return this.attackPeriod;
    }

    public float GetDamage()
    {
        return this.damage;
    }

    public float GetAttackDistance()
    {
        return this.attackDistance;
    }

    public int GetPoints()
    {
        return this.points;
    }

    public int GetSpawnCount()
    {
        return this.spawnID.Length;
    }

    /// <summary>
    /// Out-of-range indexes return 0, the same value an unparsable entry holds.
    /// </summary>
    public int GetSpawnID(int index)
    {
        if (index >= 0 && index < this.spawnID.Length)
        {
            return this.spawnID[index];
        }
        return 0;
    }
}
