/*
 * Collects the waves of one level in file order. ContentData creates it with the level id and adds
 * one text line per wave.
 */
using System;
using System.Collections;

public class LevelData
{
    private int levelID;
    private ArrayList waves = new ArrayList();
    
    public LevelData(int id)
    {
        this.levelID = id;
    }

    public void AddWave(string data)
    {
        WaveData wave = new WaveData();
        wave.Initialize(data);
        waves.Add(wave);
    }

    public int GetLevelID()
    {
        return this.levelID;
    }

    /// <summary>
    /// The index is the wave's position within the level, and null is returned outside the range.
    /// </summary>
    public WaveData GetWave(int waveIndex)
    {
        if (waveIndex >= 0 && waveIndex < this.waves.Count)
        {
            return (WaveData)this.waves[waveIndex];
        }
        return null;
    }

    public int GetWaveCount()
    {
        return this.waves.Count;
    }
}
