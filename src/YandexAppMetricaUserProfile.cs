/*
 * Collects profile updates in the order they are applied. Apply and ApplyFromArray append to the
 * list and return this same profile, so calls can be chained. GetUserProfileUpdates returns a new
 * list, so adding to or removing from the result leaves the stored sequence unchanged.
 */
using System.Collections.Generic;

public class YandexAppMetricaUserProfile
{
    private readonly List<YandexAppMetricaUserProfileUpdate> Updates = new List<YandexAppMetricaUserProfileUpdate>();

    public List<YandexAppMetricaUserProfileUpdate> GetUserProfileUpdates()
    {
        return new List<YandexAppMetricaUserProfileUpdate>(Updates);
    }

    public YandexAppMetricaUserProfile Apply(YandexAppMetricaUserProfileUpdate update)
    {
        Updates.Add(update);
        return this;
    }

    /// <summary>
    /// List.AddRange throws ArgumentNullException when given a null list.
    /// </summary>
    public YandexAppMetricaUserProfile ApplyFromArray(List<YandexAppMetricaUserProfileUpdate> updates)
    {
        Updates.AddRange(updates);
        return this;
    }
}
