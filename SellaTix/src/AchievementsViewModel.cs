/*
 * Holds run statistics as plain public counters, along with load and save commands that callers
 * assign. PlayTimer is a coroutine that adds to the play time once something starts it.
 */
using UnityEngine;
using System.Collections.Generic;

[DiagramInfo("DungeonCrawler")]
public class AchievementsViewModel : ViewModel
{
	private ICommand _LoadData;

	private ICommand _SaveData;
	
	public bool Suspended;

    public int StagesCleared;

    public int MaxStage;

    public int Deaths;

    public int DamageDealt;

    public int DamageTaken;

    public int HealthRestored;


    public int ItemsAcquired;

    public int ItemsUsed;

    public int GoldAcquired;

    public int GoldSpent;

    public int GemsAcquired;

    public int GemsSpent;


    public float TimePlayed;
	
	public virtual ICommand LoadData
	{
		get { return _LoadData; }
		set
		{
			_LoadData = value;
		}
	}
	
	public virtual ICommand SaveData
	{
		get { return _SaveData; }
		set
		{
			_SaveData = value;
		}
	}

	/// <summary>
	/// Runs until the coroutine is stopped from outside. Each frame it adds Time.deltaTime to
	/// TimePlayed, then yields null so it resumes on the next frame. It never exits on its own.
	/// </summary>
	public System.Collections.IEnumerator PlayTimer()
    {
        while (true)
        {
            TimePlayed += Time.deltaTime;

            yield return null;
        }
    }
}
