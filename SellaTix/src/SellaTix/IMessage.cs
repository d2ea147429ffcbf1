/*
 * Requires one readable and writable string property, Message.
 */
namespace SellaTix
{
    public interface IMessage
    {
        string Message { get; set; }
    }
}
