/*
 * Shows an enemy's current and maximum health as a bar fill and a text label.
 */
using UnityEngine;

public class EnemyHUD : EnemyViewBase {

	[SerializeField]
	protected UIProgressBar		_HealthBar;
	[SerializeField]
	protected UILabel			_HealthLabel;
	
	public override void Bind()
	{
		base.Bind();
	}

	public override void CurrentHealthChanged(int value)
	{
		base.CurrentHealthChanged(value);

		this._HealthBar.value = (float)Enemy.CurrentHealth / (float)Enemy.Health;
		// N0 adds digit grouping and no decimals, e.g. "1,250 / 2,000".
		this._HealthLabel.text = string.Format("{0:N0} / {1:N0}", Enemy.CurrentHealth, Enemy.Health);
	}

	public override void HealthChanged(int value)
	{
		base.HealthChanged(value);

		// A new maximum changes the ratio, so the display is redrawn here too.
		CurrentHealthChanged(value);
	}
}
