using UnityEngine;
using System;
using System.Linq;

/**
 * Used to track opponents the player character faces.
 * Inherits properties and functionality from EntityViewModel.
 */

[DiagramInfo("DungeonCrawler")]
public class EnemyViewModel : EntityViewModel
{
    /// <summary>
    /// Filled by InitTypes from Type; it is null until then, and both AwardKill and MatchesType
    /// read it.
    /// </summary>
    public string[] AllTypes;

	public readonly P<string> _TypeProperty = new P<string>();

	public readonly P<string> _ClassProperty = new P<string>();

	public readonly P<Ranks> _RankProperty = new P<Ranks>();
	
	public virtual string Type
	{
		get { return _TypeProperty.Value; }
		set
		{
			_TypeProperty.Value = value;
		}
	}
	public virtual string Class
	{
		get { return _ClassProperty.Value; }
		set
		{
			_ClassProperty.Value = value;
		}
	}
	public virtual Ranks Rank
	{
		get { return _RankProperty.Value; }
		set
		{
			_RankProperty.Value = value;
		}
	}
	
	/// <summary>
	/// Initializes AllTypes from the Type string.
	/// </summary>
	public void InitTypes()
    {
        AllTypes = GameGlobals.ParseTypes(Type);
    }

    /// <summary>
    /// Matches against the parsed AllTypes rather than the raw Type string.
    /// </summary>
    public bool MatchesType(string query)
    {
        return GameGlobals.MatchTypesToSet(AllTypes, query);
    }
}
