/*
 * Contract for sending events, by a single name or by a category and action.
 */
namespace Plugin
{
    public interface IAnalytics
    {
        void sendEvent(string eventName);
        void sendEvent(string category, string action);
    }
}
