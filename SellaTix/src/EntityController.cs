/*
 * Handles the entity lifecycle and inventory: it sets initial stats at full health, dismisses
 * buffs on death, applies damage, stacks obtained items and uses items. Damage, pickups and
 * consumable uses also feed the achievement counters while achievements are not suspended. Damage
 * to an enemy counts as dealt, and damage to a player counts as taken.
 */
using System.Linq;
// Controller class for the Entity View Model

public class EntityController : EntityControllerBase
{
    [Inject]
    public AchievementsController AchievementsController { get; set; }

    public override void InitializeEntity(EntityViewModel entity)
    {
        // Set up default values and event bindings here
        entity.InitStats();
        entity.MaxHeal();
    }

    public override void Die(EntityViewModel entity)
    {
        // The buffs are copied to an array first because Dismiss may remove a buff from
        // entity.Buffs, and changing a collection while enumerating it throws.
        BuffViewModel[] buffs = entity.Buffs.ToArray();
        foreach (var buff in buffs)
        {
            buff.Dismiss();
        }

        // Set after the buffs are cleared; for the local player, this state change runs
        // BaseGameController's game-over handler.
        entity.State = States.Dead;

        base.Die(entity);
    }

    public override void TakeDamage(EntityViewModel entity, int amount)
    {
        // The achievement totals use the amount that Damage returns, not the requested amount.
        int dmgTaken = entity.Damage(amount);

        if (!AchievementsController.Achievements.Suspended)
        {
            if (entity is EnemyViewModel)
            {
                AchievementsController.Achievements.DamageDealt += dmgTaken;
            }
            else if (entity is PlayerViewModel)
            {
                AchievementsController.Achievements.DamageTaken += dmgTaken;
            }
        }

        base.TakeDamage(entity, amount);
    }

    public override void ObtainItem(EntityViewModel entity, ItemViewModel item)
    {
        // must stack items if multiples

        ItemStackViewModel itemStack = entity.GetStack(item.Name);

        // A new stack starts at quantity 1 with FavoriteIndex -1. ItemStackController removes a
        // stack at zero quantity only while FavoriteIndex is below 0.
        if (null == itemStack)
        {
            var game = GameManager.ActiveSceneManager as GameSceneManager;
            itemStack = game.ItemStackController.Create(
                vm =>
                {
                    var stack = (ItemStackViewModel)vm;
                    stack.Owner = entity;
                    stack.TheItem = item;
                    stack.Quantity = 1;
                    stack.FavoriteIndex = -1;
                }
            ) as ItemStackViewModel;
            entity.Inventory.Add(itemStack);
        }
        else
        {
            // An existing stack with the same item name grows by one.
            itemStack.Quantity++;
        }

        if (!AchievementsController.Achievements.Suspended)
        {
            AchievementsController.Achievements.ItemsAcquired++;
        }

        base.ObtainItem(entity, item);
    }

    public override void UseItem(EntityViewModel entity, ItemViewModel item)
    {
        ExecuteCommand(item.Activate, entity);

        // Only consumable items count toward ItemsUsed.
        if (item.IsConsumable && !AchievementsController.Achievements.Suspended)
        {
            AchievementsController.Achievements.ItemsUsed++;
        }

        base.UseItem(entity, item);
    }
}
