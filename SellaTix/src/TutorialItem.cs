/*
 * Scripted tutorial in which the player breaks a crate and picks up a bomb. The player then drags
 * the bomb into place, uses it on three spawned enemies, and finally picks up and drinks a health
 * potion. Each step sets or clears input locks and HUD blocks through the InputManager and
 * PlayerHUD singletons, points at the next target, and waits on a command or event before going
 * on. One tap marker is spawned and re-parented to each new target. The player's auto-attack
 * setting is saved first and restored once the enemies are dealt with. The edit, trash, panel and
 * tab locks are released just before Finish.
 */
using System;
using System.Collections;
using SellaTix;
using UnityEngine;

public class TutorialItem : Tutorial
{
    [SerializeField]
    protected Transform _TapIndicator = null;

    [SerializeField]
    protected EnemyViewBase _EnemyPrefab = null;

    [SerializeField]
    protected EnemyViewBase _BreakablePrefab = null;

    [SerializeField]
    protected Transform _RangedPrefab = null;

    [SerializeField]
    protected ParticleSystem _SpawnCloud = null;

    protected PlayerView _ActivePlayer = null;
    protected PlayerMenuHUD _ActiveMenu = null;

    public void Init(PlayerView activePlayer)
    {
        _ActivePlayer = activePlayer;
        _ActiveMenu = FindObjectOfType<PlayerMenuHUD>();
    }

    protected override IEnumerator Sequence()
    {
        Vector3 pos = new Vector3(0f, -1.5f, 0f);
        bool auto = _ActivePlayer.Player.AutoAttack;
        _ActivePlayer.Player.AutoAttack = false;
        // All three input locks are set up front, and each later step clears only the one it
        // needs.
        InputManager.Singleton.ActionLock = true;
        InputManager.Singleton.CastLock = true;
        InputManager.Singleton.EditLock = true;
        PlayerHUD.Singleton.DisplayActionLock(false);
        PlayerHUD.Singleton.BlockPanels(true);
        PlayerHUD.Singleton.BlockAutoAttack(true);
        _ActivePlayer.AttackMove(new Vector3(-4f, -1.5f, 0));
        yield return new WaitForSeconds(0.5f);
        TextSequence currentText = ShowMessage(0, true);

        // Wait for the player to kill the breakable object
        var crate = SpawnManager.SpawnMisc(_BreakablePrefab.transform, pos).GetComponent<EnemyViewBase>();
        var tap = SpawnManager.SpawnVFX(_TapIndicator, pos);

        yield return StartCoroutine(GameTask.WaitNext(currentText));
        _ActivePlayer.AttackMove(new Vector3(4f, -1.5f, 0));
        // Waits for the crate's first TakeDamage command. The next line then deals the crate's
        // full remaining health as damage, so that one hit is enough.
        yield return StartCoroutine(WaitForCommand(h => crate.Enemy.TakeDamage.OnCommandExecuted += h));

        crate.ExecuteTakeDamage(crate.Enemy.Health);
        // Spawn the item
        ItemViewBase bomb = SpawnManager.SpawnItem(SingleResource<ResourceMap>.Singleton.ItemsByName["Bomb"], pos);
        // With the tap marker parented to the bomb, the marker follows the item until pickup.
        tap.parent = bomb.transform;
        InputManager.Singleton.ActionLock = false;

        yield return StartCoroutine(WaitForCommand(h => bomb.Item.PickUp.OnCommandExecuted += h));
        tap.parent = null;
        tap.gameObject.SetActive(false);
        var stack = PlayerInventory.Singleton.FindStack("Bomb") as ItemStackGUI;
        var drag = stack.GetComponent<DragInventory>(); 
        stack.DisableTap = true;
        PlayerInventory.Singleton.Place(stack.transform, 1);

        // YOU FOUND LOOT!
        currentText = ShowMessage(1, false);

        // If the menu is already expanded, there is no expand event to wait for, but one frame is
        // still yielded before the text advances.
        if(!_ActiveMenu.Expanded)
        {
            PlayerHUD.Singleton.Indicate(_ActiveMenu.HandleObject, ArrowDirection.Left);
            yield return StartCoroutine(WaitForEvent(h => _ActiveMenu.EventExpand += h));
        }
        else
        {
            yield return null;
        }
        currentText.Next();

        // Show the inventory menu
        PlayerInventory.Singleton.DisableTrash = true;
        PlayerHUD.Singleton.BlockPanels(false);
        PlayerHUD.Singleton.BlockTabs(true);
        _ActiveMenu.ShowInventory();
        InputManager.Singleton.EditLock = false;
        // Point to the item
        bool cycle = true;
        // Repeats press-then-release until the bomb stack has a favorite index of zero or more. A
        // drop that leaves it below zero loops back to pointing at the stack.
        while (cycle)
        {
            PlayerHUD.Singleton.Indicate(stack.transform.parent, ArrowDirection.Down);

            // Wait for drag and drop
            yield return StartCoroutine(WaitForEvent(h => drag.PressEvent += h));
            PlayerHUD.Singleton.Indicate(PlayerInventory.Singleton.GetSlot(3), ArrowDirection.Left);
            yield return StartCoroutine(WaitForEvent(h => drag.ReleaseEvent += h));
            if (stack.ItemStack.FavoriteIndex >= 0)
                cycle = false;
        }

        InputManager.Singleton.EditLock = true;
        InputManager.Singleton.ActionLock = true;

        _ActivePlayer.ExecuteMove(new Vector3(-2, -1, 0));
        yield return new WaitForSeconds(0.5f);

        pos = new Vector3(4, 0, 0);
        EnemyViewBase[] foes = new EnemyViewBase[3];
        for (int i = 0; i < 3; ++i)
        {
            // Places the foes in a triangle: i = 0 at (4, 0), i = 1 at (3, 1) and i = 2 at (3,
            // -1).
            Vector3 tPos = i < 1 ? pos : (i < 2 ? pos + new Vector3(-1, 1, 0) : pos + new Vector3(-1, -1, 0));
            foes[i] = SpawnManager.SpawnEnemy(_EnemyPrefab, tPos);
            SpawnManager.SpawnVFX(_SpawnCloud, tPos);
        }

        // The level, state and invulnerability settings below are applied one frame after
        // spawning.
        yield return null;

        foreach (var foe in foes)
        {
            foe.Enemy.Level = _ActivePlayer.Player.Level;
            foe.Enemy.State = States.Idle;
            foe.Enemy.IsInvulnerable = true;
        }

        if (_ActiveMenu.Expanded)
        {
            _ActiveMenu.Expanded = false;
        }
        currentText.Next();
        stack.DisableTap = false;

        var sel = stack.GetComponent<BaseUISelectable>();
        if(null != sel)
            sel.Select();

        tap.position = pos;
        PlayerHUD.Singleton.Indicate(stack.transform, ArrowDirection.Left, true);
        // While the bomb is selected, the arrow is hidden and the tap marker shows at pos. When
        // the bomb is deselected, the arrow returns to the stack and the marker hides.
        EventHandler switcher = (o, e) =>
            {
                PlayerHUD.Singleton.Indicate(stack.ItemStack.IsSelected ? null : stack.transform, ArrowDirection.Left, true);
                tap.gameObject.SetActive(stack.ItemStack.IsSelected);
            };
        stack.EventSelected += switcher;
        yield return StartCoroutine(WaitForEvent(h => stack.EventSelected += h));
        currentText.Next();

        InputManager.Singleton.OverridePoint = pos;
        InputManager.Singleton.Override = true;
        InputManager.Singleton.CastLock = false;
        yield return StartCoroutine(WaitForCommand(h => stack.ItemStack.Use.OnCommandExecuted += h));

        // Unsubscribes the switcher, so later selection changes no longer move the arrow or the
        // tap marker.
        stack.EventSelected -= switcher;
        InputManager.Singleton.Override = false;
        PlayerHUD.Singleton.Indicate(null, ArrowDirection.Down);

        foreach (var foe in foes)
        {
            foe.Enemy.IsInvulnerable = false;
        }

        // Cast a ranged projectile
        (foes[0] as EnemyView).Cast(_RangedPrefab, _ActivePlayer.transform.position);
        // Cuts the player's health to two thirds, dividing before multiplying; for example, 90
        // becomes 60.
        _ActivePlayer.Player.CurrentHealth = (_ActivePlayer.Player.CurrentHealth / 3) * 2;
        foreach (var foe in foes)
        {
            // Deals 10000 damage to each foe, now that they are vulnerable. Each foe also spawns
            // an XP orb at its position that is pulled toward the player.
            foe.ExecuteTakeDamage(10000);
            OrbView orb = SpawnManager.SpawnItem(SingleResource<ResourceMap>.Singleton.Items["Pickup/orb-xp01"], foe.transform.position) as OrbView;
            orb.Attractor = _ActivePlayer.transform;
        }

        ItemViewBase potion = SpawnManager.SpawnItem(SingleResource<ResourceMap>.Singleton.ItemsByName["Health Potion"], pos);
        tap.parent = potion.transform;
        tap.localPosition = Vector3.zero;
        tap.gameObject.SetActive(true);
        InputManager.Singleton.ActionLock = false;
        _ActivePlayer.Player.IsInvulnerable = false;
        _ActivePlayer.Player.AutoAttack = auto;
        PlayerHUD.Singleton.BlockAutoAttack(false);
        currentText.Next();

        yield return StartCoroutine(WaitForCommand(h => potion.Item.PickUp.OnCommandExecuted += h));

        tap.parent = null;
        SpawnManager.DespawnVFX(tap, 0f);
        // From here on, stack refers to the potion's stack rather than the bomb's.
        stack = PlayerInventory.Singleton.FindStack("Health Potion") as ItemStackGUI;

        PlayerHUD.Singleton.Indicate(stack.transform, ArrowDirection.Left, true);
        yield return StartCoroutine(WaitForCommand(h => stack.ItemStack.Use.OnCommandExecuted += h));
        PlayerHUD.Singleton.Indicate(null, ArrowDirection.Down);

        currentText.Next();
        InputManager.Singleton._ActiveText = null;
        PlayerHUD.Singleton.IndicateAutoPotion(true);
        yield return StartCoroutine(WaitForEvent(h => PlayerHUD.Singleton.EventAutoPotion += h));
        PlayerHUD.Singleton.IndicateAutoPotion(false);

        currentText.AutoNext(1, 3);
        yield return StartCoroutine(GameTask.WaitNext(currentText));
        // The edit, trash, panel and tab locks are released only after the last text step.
        InputManager.Singleton.EditLock = false;
        PlayerInventory.Singleton.DisableTrash = false;
        PlayerHUD.Singleton.BlockPanels(false);
        PlayerHUD.Singleton.BlockTabs(false);
        Finish();
    }
}
