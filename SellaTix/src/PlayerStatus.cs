/*
 * Shows the player's stats, a preview of what each stat's next upgrade gives, and the count of
 * unspent upgrade points; it also spends points on request and runs the rename dialog. Each
 * stat-changed override writes the new value and builds its preview from the GameGlobals
 * per-upgrade amounts. RefreshUpgradePoints runs after every level change and upgrade, and it
 * notifies EventPointsChanged subscribers. The name dialog and the dead state share PlayerHUD
 * panel and tab blocking.
 */
using System;
using UnityEngine;

public class PlayerStatus : PlayerViewBase
{
	[SerializeField]
	protected GameObject _UpgradeAlert;
	[SerializeField]
	protected UILabel _UpgradePointsLabel;
	[SerializeField]
	protected UILabel _HealthLabel;
	[SerializeField]
	protected UILabel _ArmorLabel;
	[SerializeField]
	protected UILabel _StrengthLabel;
	[SerializeField]
	protected UILabel _SpeedLabel;
	[SerializeField]
	protected UILabel _HealthInfo;
	[SerializeField]
	protected UILabel _ArmorInfo;
	[SerializeField]
	protected UILabel _StrengthInfo;
	[SerializeField]
	protected UILabel _SpeedInfo;
	[SerializeField]
	protected GameObject _NameDialog;
	[SerializeField]
	protected UILabel _NameLabel;
	[SerializeField]
	protected UILabel _NamePreview;
	[SerializeField]
	protected UIInput _NameInput;
	
	protected event EventHandler _EventPointsChanged;
	public event EventHandler EventPointsChanged
	{
		add {
			// Removing before adding keeps each handler subscribed at most once, however many
			// times it registers.
			_EventPointsChanged -= value;
			_EventPointsChanged += value;
		}
		remove {
			_EventPointsChanged -= value;
		}
	}
	
	public override void Bind ()
	{
		base.Bind ();
	}

	public Transform UpgradeAlertObject {
		get { return _UpgradeAlert.transform; }
	}
	
	public override void StateChanged (States value)
	{
		switch (value) {
		case States.Dead:
			DisplayNameDialog(false);
			break;
		}

		base.StateChanged (value);
	}
	
	public override void NameChanged (string value)
	{
		_NameLabel.text = value;
		base.NameChanged (value);
	}
	
	public override void HealthChanged (int value)
	{
		int max = Player.CharHealth;
		if (null != _HealthLabel) {
			// Only the changed value is shown, since the format uses argument index 1.
			_HealthLabel.text = string.Format("{1}", max, value);
		}
		if (null != _HealthInfo) {
			int upgs = SingleResource<GameGlobals>.Singleton.HealthPerUpgrade;
			// Example: CharHealth 100 and HealthPerUpgrade 10 preview a new maximum of 110 and a
			// gain of 10.
			int nextmax = max + upgs;
			_HealthInfo.text = string.Format(HBLocalization.GetLocalText("upg_health"), nextmax, upgs);
		}
		
		base.HealthChanged (value);
	}
	
	public override void ArmorChanged (int value)
	{
		int max = Player.CharArmor;
		if (null != _ArmorLabel) {
			_ArmorLabel.text = string.Format("{1}", max, value);
		}
		if (null != _ArmorInfo) {
			int upgs = SingleResource<GameGlobals>.Singleton.ArmorPerUpgrade;
			int nextmax = max + upgs;
			// Integer math truncates: a max of 20 with 4 per upgrade gives nextmax 24, nextlrg 18
			// and lrggain 18 - 15 = 3.
			int nextlrg = nextmax * 3 / 4;
			int lrggain = nextlrg - max * 3 / 4;
			_ArmorInfo.text = string.Format(HBLocalization.GetLocalText("upg_armor"), nextmax, nextlrg, lrggain);
		}
		
		base.ArmorChanged (value);
	}
	
	public override void StrengthChanged (int value)
	{
		int power = Player.CharStrength;
		if (null != _StrengthLabel) {
			_StrengthLabel.text = string.Format("{1}", power, value);
		}
		if (null != _StrengthInfo) {
			int upgs = SingleResource<GameGlobals>.Singleton.StrengthPerUpgrade;
			int nextpower = power + upgs;
			// The preview gets the strength after the upgrade, the current AttackPower and the
			// amount per upgrade.
			_StrengthInfo.text = string.Format(HBLocalization.GetLocalText("upg_strength"), nextpower, Player.AttackPower, upgs);
		}
		
		base.StrengthChanged (value);
	}
	
	public override void SpeedChanged (int value)
	{
		int speed = Player.CharSpeed;
		if (null != _SpeedLabel) {
			_SpeedLabel.text = string.Format("{1}", speed, value);
		}
		if (null != _SpeedInfo) {
			int upgs = SingleResource<GameGlobals>.Singleton.SpeedPerUpgrade;
			int nextspd = speed + upgs;
			float oldfac = GameGlobals.SpeedFactor(speed);
			float nextfac = GameGlobals.SpeedFactor(nextspd);
			// Relative gain as a percent: factors of 1.0 and then 1.1 give 10.
			float percent = (nextfac / oldfac - 1.0f) * 100;
			_SpeedInfo.text = string.Format(HBLocalization.GetLocalText("upg_speed"), nextspd, percent);

		}
		
		base.SpeedChanged (value);
	}

	public void RefreshUpgradePoints()
	{
		int points = Player.UpgradePoints;
		if (null != _UpgradePointsLabel) {
			string fmt = HBLocalization.GetLocalText("upg_points");
			// The English plural is changed to singular for exactly one point; other languages use
			// the text unchanged.
			if (points == 1 && HBLocalization.Language == "en") {
				fmt = fmt.Replace("Points", "Point");
			}
			_UpgradePointsLabel.text = string.Format(fmt, points);
		}
		if (null != _UpgradeAlert) {
			// The alert shows whenever any point is unspent.
			_UpgradeAlert.gameObject.SetActive(points > 0);
		}
		if (null != _EventPointsChanged) {
			_EventPointsChanged(this, EventArgs.Empty);
		}
	}

	public override void LevelChanged (int value)
	{
		RefreshUpgradePoints();

		base.LevelChanged (value);
	}
	
	public void UpgradeHealth()
	{
		// Each upgrade is ignored unless the player can upgrade; after it, the label, the alert
		// and the subscribers are refreshed.
		if (!Player.CanUpgrade) {
			return;
		}
		Player.HealthUpgrades++;
		RefreshUpgradePoints();
	}
	
	public void UpgradeArmor()
	{
		if (!Player.CanUpgrade) {
			return;
		}
		Player.ArmorUpgrades++;
		RefreshUpgradePoints();
	}
	
	public void UpgradeStrength()
	{
		if (!Player.CanUpgrade) {
			return;
		}
		Player.StrengthUpgrades++;
		RefreshUpgradePoints();
	}
	
	public void UpgradeSpeed()
	{
		if (!Player.CanUpgrade) {
			return;
		}
		Player.SpeedUpgrades++;
		RefreshUpgradePoints();
	}

	protected void DisplayNameDialog(bool active)
	{
		// Opening the dialog blocks the HUD panels and tabs and closing it frees them, so closing
		// it on death also releases them.
		_NameDialog.SetActive(active);
		PlayerHUD.Singleton.BlockPanels(active);
		PlayerHUD.Singleton.BlockTabs(active);
	}

	public void OpenName()
	{
		// Fills the input with the current name first.
		_NameInput.value = Player.Name;
		DisplayNameDialog(true);
	}
	
	public void CloseName()
	{
		DisplayNameDialog(false);
	}
	
	public void SubmitName()
	{
		// The new name is read from the preview label, not directly from the input field.
		Player.Name = _NamePreview.text;
		DisplayNameDialog(false);
	}
}
