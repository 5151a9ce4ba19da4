/*
 * Parses the level table and the survival table from Resources once, into static storage that the
 * getters serve. Both tables are tab-separated text, and their first three lines are skipped.
 */
using UnityEngine;
using System.Collections;

public static class ContentData
{
	private const int startLine = 3;
	private static ArrayList levels = new ArrayList();
	private static bool init = false;
	private static WaveData[] survivalWaves;

	public static void Initialize()
	{
		if (!init)
		{
			TextAsset textAsset = Resources.Load("LevelData/levels") as TextAsset;
			string[] lines = textAsset.text.Split('\n');
			for (int i = startLine; i < lines.Length; i++)
            {
				string[] columns = lines[i].Split('\t');
				int id;
                int.TryParse(columns[0], out id);
                // Consecutive lines share a level until the id rises. Ids 1, 1, 2 give level 1
                // with two waves and level 2 with one. An equal, lower or unparsable (0) id adds
                // the line to the current level.
                if (i == startLine || id > ((LevelData)levels[levels.Count - 1]).GetLevelID())
                {
					LevelData levelData = new LevelData(id);
                    levels.Add(levelData);
                }
                ((LevelData)levels[levels.Count - 1]).AddWave(lines[i]);
            }

			textAsset = Resources.Load("LevelData/survival") as TextAsset;
			lines = textAsset.text.Split('\n');
			// Every survival line after the header becomes one wave, so the array holds
			// lines.Length - 3 entries.
			survivalWaves = new WaveData[lines.Length - startLine];
			int u = 0;
			for (int i = startLine; i < lines.Length; i++)
			{
				WaveData wave = new WaveData();
				wave.Initialize(lines[i]);
				survivalWaves[u++] = wave;
			}
            init = true;
		}
	}

	/// <summary>
	/// Lookup is by position in file order, not by level id, and returns null outside the range.
	/// </summary>
	public static LevelData GetLevelData(int levelIndex)
    {
        if (levelIndex >= 0 && levelIndex < levels.Count)
        {
            return (LevelData)levels[levelIndex];
        }
        return null;
    }

	/// <summary>
	/// Initialize must have run first, because survivalWaves is null until then.
	/// </summary>
	public static int GetSurvivalWavesCount()
	{
		return survivalWaves.Length;
	}

	public static WaveData GetSurvivalWave(int index)
	{
		if (index >= 0 && index < survivalWaves.Length)
		{
			return survivalWaves[index];
		}
		return null;
	}
}
