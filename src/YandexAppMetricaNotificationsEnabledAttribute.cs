/// <summary>
/// Creates a new update for the "notificationsEnabled" attribute on each call, passing the bool
/// itself with "withValue", or sending "withValueReset" with no value.
/// </summary>
public class YandexAppMetricaNotificationsEnabledAttribute
{
    private const string AttributeName = "notificationsEnabled";

    public YandexAppMetricaUserProfileUpdate WithValue(bool value)
    {
        return new YandexAppMetricaUserProfileUpdate(AttributeName, "withValue", null, value);
    }

    public YandexAppMetricaUserProfileUpdate WithValueReset()
    {
        return new YandexAppMetricaUserProfileUpdate(AttributeName, "withValueReset", null);
    }
}
