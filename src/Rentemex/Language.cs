namespace Rentemex
{
    /// <summary>
    /// The label folder under Configurations, also the suffix of each label file there.
    /// </summary>
    public class Language
    {
        public const string Value = "en";
    }
}
