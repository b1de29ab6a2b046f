/// <summary>
/// Creates a new update for the "name" attribute on each call, either carrying the given string
/// with "withValue" or requesting "withValueReset".
/// </summary>
public class YandexAppMetricaNameAttribute
{
    private const string AttributeName = "name";

    public YandexAppMetricaUserProfileUpdate WithValue(string value)
    {
        return new YandexAppMetricaUserProfileUpdate(AttributeName, "withValue", null, value);
    }

    public YandexAppMetricaUserProfileUpdate WithValueReset()
    {
        return new YandexAppMetricaUserProfileUpdate(AttributeName, "withValueReset", null);
    }
}
