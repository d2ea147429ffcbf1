/*
 * Builds a grid of talisman tiles from the talisman prefabs and describes the selected tile along
 * with its kill requirement. Tiles are black until the player gains that talisman, then turn
 * white. LoadTalismans, run from Bind through Init, maps enemies to the talismans they drop in
 * both directions and creates a tile for each talisman prefab that has a talisman sprite.
 * Selecting a tile deselects the others, and a coroutine redraws the selected description every
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTalismans : PlayerViewBase {

	[SerializeField]
	protected UITable _TalismanTable;
	[SerializeField]
	protected UIScrollView _TalismanScroll;
	[SerializeField]
	protected UILabel _TalismanDesc;
	
	protected List<TalismanGUI> _TalismanTiles;
	protected TalismanGUI _Selected;
	
	protected Dictionary<string, string> TalismansByEnemy;
	protected Dictionary<string, string> EnemiesByTalisman;
	
	private static PlayerTalismans _Instance;
	
	public override void Bind ()
	{
		base.Bind ();
		Init();
	}
	
	public static PlayerTalismans Singleton {
		get { return _Instance; }
	}
	
	protected void OnTalismanSelected(object sender, System.EventArgs e)
	{
		// The sender must be a TalismanGUI; every other tile is deselected so only one stays
		// selected.
		_Selected = sender as TalismanGUI;
		RefreshDescription(_Selected.Talisman);
		foreach (TalismanGUI tile in _TalismanTiles) {
			if (tile != _Selected) {
				tile.Deselect();
			}
		}
	}

	public override ViewBase CreateTalismansView (TalismanViewModel talisman)
	{
		foreach (TalismanGUI tile in _TalismanTiles) {
			if (talisman.Name == tile.Talisman.Name) {
				// Gaining a talisman turns its tile from black to white; returning null means no
				// separate view is created.
				tile.IconSprite.color = Color.white;
			}
		}
		
		return null;
	}
	
	public override void TalismansAdded (TalismanViewBase talisman)
	{
	}
	
	public override void TalismansRemoved (TalismanViewBase talisman)
	{
	}
	
	public override void OnDestroy ()
	{
		_Instance = null;
		base.OnDestroy ();
	}
	
	public void Init()
	{
		_Instance = this;
		LoadTalismans();
	}
	
	public void LoadTalismans()
	{
		TalismansByEnemy = new Dictionary<string, string>();
		EnemiesByTalisman = new Dictionary<string, string>();
		foreach (EnemyViewBase evb in SingleResource<ResourceMap>.Singleton.Enemies.Values) {
			EnemyView view = evb as EnemyView;
			if (null == view._TalismanDrop) {
				continue;
			}
			// A later enemy with the same name or the same talisman overwrites the earlier entry.
			TalismansByEnemy[view._Name] = view._TalismanDrop._Name;
			EnemiesByTalisman[view._TalismanDrop._Name] = view._Name;
		}

		_TalismanTiles = new List<TalismanGUI>();
		foreach (TalismanViewBase tvb in SingleResource<ResourceMap>.Singleton.ItemsTalisman) {
			// A temporary copy, placed away from the origin, is searched for its icon sprite and
			// destroyed at the end of each pass.
			TalismanViewBase talisman = Instantiate(tvb, Vector3.one * 100f, Quaternion.identity) as TalismanViewBase;
			Sprite found = null;
			SpriteRenderer[] sprites = talisman.GetComponentsInChildren<SpriteRenderer>(true);
			foreach (SpriteRenderer child in sprites) {
				// The last renderer whose sprite name contains "talisman" wins.
				if (child.sprite.name.Contains("talisman")) {
					found = child.sprite;
				}
			}
			if (null != found) {
				GameObject instance = Instantiate(Resources.Load<GameObject>("NGUI/TalismanGUI")) as GameObject;
				instance.transform.parent = _TalismanTable.transform;
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localScale = Vector3.one;
				UIDragScrollView drag = instance.AddComponent<UIDragScrollView>();
				drag.scrollView = _TalismanScroll;
				TalismanGUI icon = instance.GetComponent<TalismanGUI>();
				icon.Talisman = talisman.ViewModelObject as TalismanViewModel;
				icon.IconSprite.sprite2D = found;
				icon.EventSelected += OnTalismanSelected;
				_TalismanTiles.Add (icon);
				icon.IconSprite.color = Color.black;
				Rect r = found.rect;
				float aspect = r.width / r.height;
				// Keeps the sprite's aspect inside the tile: a 128x64 sprite (aspect 2) halves the
				// height, and a tall sprite narrows the width.
				if (aspect > 1) {
					icon.IconSprite.height = (int)(icon.IconSprite.width / aspect);
				}
				else {
					icon.IconSprite.width = (int)(icon.IconSprite.height * aspect);
				}
			}
			DestroyImmediate(talisman.gameObject);
		}
		// Lays out the new tiles once, then starts the refresh loop.
		_TalismanTable.Reposition();
		StartCoroutine(RefreshSelected());
	}
	
	protected void RefreshDescription(TalismanViewModel tvm)
	{
		// Fallback name for a talisman that no enemy drops.
		string enemyName = "enemyname";
		if (EnemiesByTalisman.ContainsKey(tvm.Name)) {
			enemyName = EnemiesByTalisman[tvm.Name];
		}
		int kills = 0;
		if (Player.EnemiesDefeatedByName.ContainsKey(enemyName)) {
			kills = Player.EnemiesDefeatedByName[enemyName];
		}
		// Example: 10 kills required and 7 made leave 3, shown through talis_unlock; at zero or
		// below, the prefix is empty.
		int left = tvm.KillsRequired - kills;
		string name = string.Format("{0} {1}",
			HBLocalization.GetLocalText(HBLocalization.EnemyNameToID(enemyName)),
			HBLocalization.GetLocalText("term_talisman")
		);
		string req = left < 1 ? string.Empty : string.Format(HBLocalization.GetLocalText("talis_unlock"), left);
		string desc = string.Format("{0}{1}", req, tvm.Description);
		_TalismanDesc.text = string.Format("{0}\n{1}\n{2}", name, desc, tvm.Details);
	}
	
	protected IEnumerator RefreshSelected()
	{
		while (true) {
			// Waits frame by frame until a tile is selected, then refreshes once per second so
			// kill counts stay current; the loop never ends on its own.
			while (null == _Selected) {
				yield return null;
			}
			RefreshDescription(_Selected.Talisman);
			yield return new WaitForSeconds(1.0f);
		}
	}
}
