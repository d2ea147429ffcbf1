using System;

namespace SellaTix
{
    /// <summary>
    /// A dialog that can be confirmed; confirming also dismisses it.
    /// </summary>
    public interface IConfirmable : IDismissable
    {
        event Action EventConfirm;
        void Confirm();
    }
}
