/*
 * A pickup orb. It hands its spawn and sound settings to its ItemViewModel, drifts toward
 * Attractor when one is set, and on trigger contact with a PlayerView is picked up by that player
 * and returned to the spawn pool.
 */
using UnityEngine;

public class OrbView : OrbViewBase
{
	public Transform Attractor;

    public Transform[] _SpawnOnPickup;
    public string _SFXOnPickup;

    public Transform[] _SpawnOnActivate;
    public string _SFXOnActivate;

    [SerializeField]
	protected float _Speed = 20f;
	[SerializeField]
	protected float _Accel = 2f;
	
	protected Transform _Self;
	protected Collider2D _Collider;
	protected Vector3 _Velocity;
	
	public override void Bind ()
	{
		base.Bind ();
	}
	
	protected override void InitializeViewModel (ViewModel viewModel)
	{
		base.InitializeViewModel (viewModel);
	    // The model is expected to be an ItemViewModel; it receives this orb's transform and its
	    // pickup and activation settings.
	    var item = viewModel as ItemViewModel;
	    item.XForm = transform;
	    item.SpawnOnPickup = _SpawnOnPickup;
	    item.SFXOnPickup = _SFXOnPickup;
	    item.SpawnOnActivate = _SpawnOnActivate;
	    item.SFXOnActivate = _SFXOnActivate;
	}
	
	public override void Awake ()
	{
		_Self = transform;
		_Collider = GetComponent<Collider2D>();
		base.Awake ();
	}
	
	void OnTriggerEnter2D (Collider2D other)
	{
		var player = other.GetComponent<PlayerView>();
		if(null == player) return;
		
		// The collider is disabled before pickup so a second contact cannot pick the orb up twice;
		// OnSpawned re-enables it.
		_Collider.enabled = false;
		ExecutePickUp(player.Player);
	}
	
	void Update ()
	{
		if(null != _Self && null != Attractor)
		{
			var dir = Attractor.position - _Self.position;
			// Direction is recomputed each frame, so the orb steers straight at the attractor. The
			// magnitude comes from HBUtils.Inertia, given the target speed, the current speed and
			// a step scaled by frame time.
			var speed = HBUtils.Inertia (_Speed, _Velocity.magnitude, _Accel * Time.deltaTime);
			_Velocity = dir.normalized * speed;
			
			_Self.Translate(_Velocity * Time.deltaTime);
		}
	}
	
	public void OnSpawned ()
	{
		// A reused orb starts from rest rather than with the speed of its last life.
		_Velocity = Vector3.zero;
		if(null != _Collider)
		{ _Collider.enabled = true; }
	}
	
	public override void ExecutePickUp (EntityViewModel entity)
	{
		base.ExecutePickUp (entity);
		SpawnManager.DespawnItem(this);
	}
}
