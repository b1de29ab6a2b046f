/// <summary>
/// Builds profile updates for the "gender" attribute. WithValue passes the enum member's name
/// (MALE, FEMALE or OTHER) with the "withValue" operation, and WithValueReset sends
/// "withValueReset" with no value.
/// </summary>
public class YandexAppMetricaGenderAttribute
{
    private const string AttributeName = "gender";

    public enum Gender
    {
        MALE,
        FEMALE,
        OTHER
    }

    public YandexAppMetricaUserProfileUpdate WithValue(YandexAppMetricaGenderAttribute.Gender value)
    {
        return new YandexAppMetricaUserProfileUpdate(AttributeName, "withValue", null, value.ToString());
    }

    public YandexAppMetricaUserProfileUpdate WithValueReset()
    {
        return new YandexAppMetricaUserProfileUpdate(AttributeName, "withValueReset", null);
    }
}
