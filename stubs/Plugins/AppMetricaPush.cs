// Stand-in for the AppMetrica push plugin: off the device it hands out the game's own YandexAppMetricaPushDummy.
public class AppMetricaPush
{
    private static readonly IYandexMetricaPush instance = new YandexAppMetricaPushDummy();

    public static IYandexMetricaPush Instance
    {
        get
        {
            return instance;
        }
    }
}
