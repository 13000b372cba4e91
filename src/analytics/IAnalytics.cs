/*
 * Analytics: a manager posts messages that the game writes; each message builds its URL and
 * form-encoded body from the manager's base URL and game name.
 */
namespace analytics {
    public interface IAnalyticsManager {
        void logAnalyticsMessage(IAnalyticsMessage msg);
        bool Enabled();
        string URL();
        string game();
    }

    public interface IAnalyticsMessage {
        string url(IAnalyticsManager manager);
        string body(IAnalyticsManager manager);
    }
}
