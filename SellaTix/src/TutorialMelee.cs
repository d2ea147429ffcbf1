/*
 * Scripted tutorial against one enemy at (0, 1.5) that teaches a manual attack, then auto-attack,
 * then fighting while manual actions are locked. The enemy first gets 9999 armor and health while
 * the player is invulnerable. After the timed texts finish, it drops to 10 armor and 200 health,
 * and its death leads to an XP orb pickup step. Finish is called without waiting for the last
 * text, which ActionOnEvent closes at the session's next countdown zero.
 */
using System;
using System.Collections;
using SellaTix;
using UnityEngine;

public class TutorialMelee : Tutorial
{
    [SerializeField]
    protected Transform _TapIndicator = null;

    [SerializeField]
    protected EnemyViewBase _EnemyPrefab = null;

    [SerializeField]
    protected ParticleSystem _SpawnCloud = null;

    protected PlayerView _ActivePlayer = null;
    protected GameView _ActiveSession = null;

    public void Init(PlayerView activePlayer, GameView activeSession)
    {
        _ActivePlayer = activePlayer;
        _ActiveSession = activeSession;
    }

    /// <summary>
    /// Subscribes an action that ignores the event arguments. The handler removes itself the first
    /// time it runs.
    /// </summary>
    protected void ActionOnEvent(Action<EventHandler> sub, Action<EventHandler> unsub, Action act)
    {
        // The handler is declared as null first so the delegate can refer to itself when it
        // unsubscribes.
        EventHandler handler = null;
        handler = delegate(object o, EventArgs e)
        {
            // Unsubscribing before act runs keeps this handler to a single call.
            unsub(handler);
            act();
        };
        sub(handler);
    }

    protected override IEnumerator Sequence ()
    {
        var playerMelee = _ActivePlayer.GetComponentInChildren<Striker>();
        _ActivePlayer.Player.AutoAttack = false;
        InputManager.Singleton.ActionLock = true;

        PlayerHUD.Singleton.BlockPanels(true);
        PlayerHUD.Singleton.BlockTabs(true);
        PlayerHUD.Singleton.BlockAutoAttack(true);

        TextSequence currentText = ShowMessage(0, true);

        currentText.AutoNext(1, 0);

        var pos = new Vector3(0,1.5f,0);

        var foe = SpawnManager.SpawnEnemy(_EnemyPrefab, pos) as EnemyView;
        SpawnManager.SpawnVFX(_SpawnCloud, pos);

        yield return null;

        foe.Enemy.Level = _ActivePlayer.Player.Level;
        foe.Enemy.State = States.Idle;
        foe.Enemy.Armor = 9999;
        foe.Enemy.Health = 9999;
        foe.Enemy.MaxHeal();
        _ActivePlayer.Player.IsInvulnerable = true;

        yield return new WaitForSeconds(1);

        InputManager.Singleton.ActionLock = false;

        yield return StartCoroutine(GameTask.WaitNext(currentText));

        var tap = SpawnManager.SpawnVFX(_TapIndicator, pos);
        // The tap marker stays until the player's Striker raises its first attack event.
        yield return StartCoroutine(WaitForEvent(h => playerMelee.EventAttack += h));
        SpawnManager.DespawnVFX(tap, 0f);
        currentText = ShowMessage(1, true);
        InputManager.Singleton._ActiveText = null;
        InputManager.Singleton.ActionLock = true;

        // Auto attacks unlocked
        PlayerHUD.Singleton.IndicateAutoAttack(true);
        PlayerHUD.Singleton.BlockAutoAttack(false);
        _ActivePlayer.Player.AutoAttack = true;
        yield return StartCoroutine(WaitForEvent(h => PlayerHUD.Singleton.EventAutoAttack += h));
        PlayerHUD.Singleton.IndicateAutoAttack(false);
        currentText.AutoNext(1, 3);
        yield return StartCoroutine(GameTask.WaitNext(currentText));

        currentText.AutoNext(4, 7);
        InputManager.Singleton._ActiveText = null;
        PlayerHUD.Singleton.IndicateActionLock(true);
        // The enemy starts seeking the player while manual actions are still locked.
        foe.Enemy.State = States.Seek;
        yield return StartCoroutine(GameTask.WaitNext(currentText));

        InputManager.Singleton.ActionLock = false;
        PlayerHUD.Singleton.IndicateActionLock(false);
        currentText.AutoNext(3, 4);
        yield return StartCoroutine(GameTask.WaitFinish(currentText));
        // Lowers the enemy to 10 armor and 200 health only once the whole text sequence has
        // finished. After that, the code waits for the enemy's death.
        foe.Enemy.Armor = 10;
        foe.Enemy.Health = 200;
        foe.Enemy.MaxHeal();

        // Manual attacks are locked
        yield return StartCoroutine(WaitForEvent(h => foe.EventDeath += h));
        InputManager.Singleton.ActionLock = true;

        // Item is dropped
        yield return new WaitForSeconds(0.5f);
        _ActivePlayer.ExecuteMove(new Vector3(0,-2,0));
        currentText = ShowMessage(2, true);
        currentText.AutoNext(3, 5);
        yield return new WaitForSeconds(0.5f);
        // The XP orb drops at the enemy's spawn position and carries the tap marker until the next
        // text step.
        OrbView orb = SpawnManager.SpawnItem(SingleResource<ResourceMap>.Singleton.Items["Pickup/orb-xp01"], pos) as OrbView;
        orb.Attractor = _ActivePlayer.transform;
        tap = SpawnManager.SpawnVFX(_TapIndicator, pos);
        tap.parent = orb.transform;
        InputManager.Singleton.ActionLock = false;
        yield return StartCoroutine(GameTask.WaitNext(currentText));

        tap.parent = null;
        SpawnManager.DespawnVFX(tap, 0f);

        currentText.AutoNext(GameGlobals.Singleton.RoomTransitionDelay, 0f);
        // The final text is closed when the session countdown next reaches zero, and the handler
        // then leaves the event. Finish runs without waiting for it.
        ActionOnEvent(h => _ActiveSession.EventCountdownZero += h, h => _ActiveSession.EventCountdownZero -= h, () => currentText.Finish());

        PlayerHUD.Singleton.BlockPanels(false);
        PlayerHUD.Singleton.BlockTabs(false);
        // The player's invulnerability, set during setup, is lifted only here at the end.
        _ActivePlayer.Player.IsInvulnerable = false;

        Finish();
    }
}
