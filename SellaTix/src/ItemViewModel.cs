/*
 * Base item model with observable properties for name, sprite, rank, pricing and flags, plus
 * pickup and activate commands. TriggerOnPickup and TriggerOnActivate spawn the configured prefabs
 * at XForm's position and play a MasterAudio sound group. Details is empty here; subclasses
 * override it to describe their effects.
 */
using UnityEngine;

[DiagramInfo("DungeonCrawler")]
public class ItemViewModel : ViewModel
{

	public readonly P<bool> _IsInstantProperty = new P<bool>();

	public readonly P<bool> _IsConsumableProperty = new P<bool>();

	public readonly P<string> _NameProperty = new P<string>();

    public readonly P<string> _UISpriteNameProperty = new P<string>();

    public readonly P<Ranks> _RankProperty = new P<Ranks>();

	public readonly P<bool> _ForSaleProperty = new P<bool>();

	public readonly P<int> _CostProperty = new P<int>();

	public readonly P<int> _GemCostProperty = new P<int>();

	public readonly P<string> _DescriptionProperty = new P<string>();
	
	private ICommand _PickUp;

	private ICommand _Activate;

	/// <summary>
	/// Spawns are placed at this transform's position. While it is null, nothing is spawned.
	/// </summary>
	public Transform XForm;

    public Transform[] SpawnOnPickup;

    /// <summary>
    /// Names a MasterAudio sound group. A null or empty name plays nothing; the same applies to
    /// SFXOnActivate.
    /// </summary>
    public string SFXOnPickup;

    public Transform[] SpawnOnActivate;

    public string SFXOnActivate;
	
	public virtual bool IsInstant
	{
		get { return _IsInstantProperty.Value; }
		set
		{
			_IsInstantProperty.Value = value;
		}
	}
	public virtual bool IsConsumable
	{
		get { return _IsConsumableProperty.Value; }
		set
		{
			_IsConsumableProperty.Value = value;
		}
	}
	public virtual string Name
	{
		get { return _NameProperty.Value; }
		set
		{
			_NameProperty.Value = value;
		}
	}
    public virtual string UISpriteName
    {
        get { return _UISpriteNameProperty.Value; }
        set
        {
            _UISpriteNameProperty.Value = value;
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
	public virtual bool ForSale
	{
		get { return _ForSaleProperty.Value; }
		set
		{
			_ForSaleProperty.Value = value;
		}
	}
	public virtual int Cost
	{
		get { return _CostProperty.Value; }
		set
		{
			_CostProperty.Value = value;
		}
	}
	public virtual int GemCost
	{
		get { return _GemCostProperty.Value; }
		set
		{
			_GemCostProperty.Value = value;
		}
	}
	public virtual string Description
	{
		get { return _DescriptionProperty.Value; }
		set
		{
			_DescriptionProperty.Value = value;
		}
	}
	
	public virtual ICommand PickUp
	{
		get { return _PickUp; }
		set
		{
			_PickUp = value;
		}
	}
	
	public virtual ICommand Activate
	{
		get { return _Activate; }
		set
		{
			_Activate = value;
		}
	}
	
	/// <summary>
	/// Virtual so that subclasses such as equipment and potions can describe themselves. The base
	/// item describes nothing.
	/// </summary>
	public virtual string Details
    {
        get
        {
            return string.Empty;
        }
    }

	protected void TriggerSpawns(Transform[] prefabs)
    {
        // Skips all spawning when there is nowhere to place the prefabs or nothing to place.
        if (null == XForm || null == prefabs || prefabs.Length < 1)
        {
            return;
        }

        foreach (Transform xf in prefabs)
        {
            // Prefabs carrying a ParticleSystem go through the VFX spawner, and everything else
            // goes through the general spawner.
            ParticleSystem vfx = xf.GetComponent<ParticleSystem>();
            if (null != vfx)
            {
                SpawnManager.SpawnVFX(vfx, XForm.position);
            }
            else
            {
                SpawnManager.SpawnMisc(xf, XForm.position);
            }
        }
    }

	protected void TriggerSFX(string group)
    {
        if (string.IsNullOrEmpty(group))
        {
            return;
        }

        MasterAudio.PlaySound(group);
    }

	/// <summary>
	/// Spawns effects first, then plays the sound. Either part is skipped independently when it is
	/// unset.
	/// </summary>
	public void TriggerOnPickup()
    {
        TriggerSpawns(SpawnOnPickup);
        TriggerSFX(SFXOnPickup);
    }

	public void TriggerOnActivate()
    {
        TriggerSpawns(SpawnOnActivate);
        TriggerSFX(SFXOnActivate);
    }
}
