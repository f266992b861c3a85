/*
 * Shows a message to the user with a severity that defaults to information, and clears the shown
 * messages.
 */
namespace DIAR_2.Services
{
    public enum MessageType
    {
        Information,
        Success,
        Warning,
        Error
    }

    public interface IMessages
    {
        void ShowMessage(string message, MessageType type = MessageType.Information);
        void Clear();
    }
}
