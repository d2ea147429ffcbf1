using System.Collections.Generic;

namespace SellaTix
{
    /// <summary>
    /// A specialized selector that forces only one member of its group to be selected at a time.
    /// </summary>
    public class RadioSelector : BaseSelector
    {
        public RadioSelector(IEnumerable<ISelectable> group) : base(group)
        {
        }

        protected override void OnItemSelect(ISelectable item)
        {
            // Deselect is called on every other member, which raises their deselect events through
            // the base handler.
            foreach (ISelectable member in Group)
            {
                if (member != item)
                {
                    // If it isn't already unselected, the call has no effect.
                    member.Deselect();
                }
            }
            base.OnItemSelect(item);
        }
    }
}
