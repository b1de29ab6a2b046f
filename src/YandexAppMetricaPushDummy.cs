/// <summary>
/// No-op push service: Initialize does nothing and Token is always null.
/// </summary>
public class YandexAppMetricaPushDummy : IYandexMetricaPush {
        #region Public methods
        public void Initialize()
        {
        }
        #endregion

        #region Public properties
        public string Token { get{ return null;} }
        #endregion
}
