// Stand-in for the AppMetrica push plugin: on Android it hands out its own YandexAppMetricaPushAndroid, off the device the game's own YandexAppMetricaPushDummy.
using UnityEngine;

public class AppMetricaPush
{
    private static readonly IYandexMetricaPush instance = new YandexAppMetricaPushDummy();
    private static readonly IYandexMetricaPush android = new YandexAppMetricaPushAndroid();

    public static IYandexMetricaPush Instance
    {
        get
        {
            return Application.platform == RuntimePlatform.Android ? android : instance;
        }
    }
}
