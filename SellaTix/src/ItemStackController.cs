/*
 * Keeps item stacks in step with their owner's inventory and handles using an item from a stack. A
 * watch on Quantity removes an emptied, unfavorited stack from the inventory. Use spends one
 * consumable, then forwards the item to its owner's UseItem.
 */
using System.Collections.Generic;

// Controller class for the Item Instance View Model

public class ItemStackController : ItemStackControllerBase
{
    [Inject]
    public BaseGameController BaseGameController { get; set; }

    public override void InitializeItemStack(ItemStackViewModel itemStack)
    {
        SubscribeToProperty<ItemStackViewModel, int>(itemStack, itemStack._QuantityProperty, OnQuantityChanged);
    }

    protected void OnQuantityChanged(ItemStackViewModel itemStack, int quantity)
    {
        // Favorited stacks, with FavoriteIndex 0 or above, stay in the inventory at zero quantity.
        if (quantity < 1 && itemStack.FavoriteIndex < 0)
        {
            itemStack.Owner.Inventory.Remove(itemStack);
        }
    }

    public override void Use(ItemStackViewModel itemStack)
    {
        // An empty stack, which can only remain while favorited, cannot be used.
        if (itemStack.Quantity < 1)
        {
            return;
        }

        if (itemStack.TheItem.IsConsumable)
        {
            // A Boss Key is not spent while actions are locked or a boss stage is already active;
            // KeyController checks the same conditions.
            if (itemStack.TheItem.Name == "Boss Key")
            {
                if (InputManager.Singleton.ActionLock || BaseGameController.BaseGame.BossStage)
                {
                    return;
                }
            }
            // Decremented before use, so reaching 0 removes an unfavorited stack through
            // OnQuantityChanged.
            itemStack.Quantity--;
        }

        ExecuteCommand(itemStack.Owner.UseItem, itemStack.TheItem);

        base.Use(itemStack);
    }
}
