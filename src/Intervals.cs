/*
 * Turns a number into a text label for the bucket it falls in, using one of three ascending
 * boundary arrays for seconds, money or counts. GetIndex binary-searches for the bucket, and
 * GetIntervalToString picks its start and end. A formatter then renders that pair, and an end of
 * -1 marks the open-ended top bucket. Each array must be sorted ascending and non-empty.
 */
using System;

public class Intervals
{
    private delegate string IntervalToString(int start, int finish);

    private static Intervals _instance;
    public static Intervals Instance
    {
        get
        {
            return _instance ?? new Intervals();
        }
    }

    private readonly int[] _timeIntervals = new int[] { 5, 15, 30, 60, 180, 300, 600, 1200, 1800, 3600, 7200 };
    private readonly int[] _moneyIntervals = new int[] { 100, 500, 1000, 3000, 6000, 10000, 15000, 30000, 60000, 100000, 300000, 600000, 1000000 };
    private readonly int[] _countIntervals = new int[] { 5, 10, 15, 20, 25, 30, 40, 50, 60, 70, 80, 90, 100, 130, 160, 200, 240 };

    private Intervals()
    {
    }

    /// <summary>
    /// The bucket runs from the previous boundary, or 0 for the first, to the found one. Only at
    /// the last index is the value checked again: with time, 8000 ≥ 7200 gives (7200, -1) → "120
    /// минут и более", while 5000 gives (3600, 7200).
    /// </summary>
    private string GetIntervalToString(int[] intervals, int value, IntervalToString intervalToString)
    {
        int len = intervals.Length - 1;
        int indexInterval = GetIndex(intervals, value, 0, len);
        if (indexInterval != len)
        {
            return intervalToString(indexInterval > 0 ? intervals[indexInterval - 1] : 0, intervals[indexInterval]);
        }
        if (value.CompareTo(intervals[indexInterval]) >= 0)
        {
            return intervalToString(intervals[indexInterval], -1);
        }
        return intervalToString(indexInterval > 0 ? intervals[indexInterval - 1] : 0, intervals[indexInterval]);
    }

    /// <summary>
    /// Returns the first index whose boundary is greater than value, capped at the last index. A
    /// value equal to a boundary goes to the next bucket. Trace for time 20: (0,10) mid 5 (300)
    /// goes left, (0,5) mid 2 (30) goes left, (0,2) mid 1 (15) goes right, giving 2 → "15 - 30
    /// секунд".
    /// </summary>
    private int GetIndex(int[] intervals, int value, int start, int finish)
    {
        if (start == finish)
        {
            return start;
        }
        int middleNavigation = start + (finish - start) / 2;
        if (value.CompareTo(intervals[middleNavigation]) >= 0)
        {
            return GetIndex(intervals, value, middleNavigation + 1, finish);
        }
        return GetIndex(intervals, value, start, middleNavigation);
    }

    private string IntervalMoneyToString(int startMoney, int finishMoney)
    {
        if(finishMoney < 0)
        {
            return string.Format("{0} $ и более", startMoney);
        }
        return string.Format("{0} - {1} $", startMoney, finishMoney);
    }

    /// <summary>
    /// Switches to minutes by dividing by 60 as a float when the end is 60 or more, so (30, 60)
    /// renders as 0.5 - 1 минут. The decimal separator follows the current culture.
    /// </summary>
    private static string IntervalTimeToString(int startSecond, int finishSecond)
    {
        if (finishSecond < 0)
        {
            if(startSecond < 60)
            {
                return string.Format("{0} секунд и более", startSecond);
            }
            return string.Format("{0} минут и более",startSecond / (float)60);
        }
        if (finishSecond < 60)
        {
            return string.Format("{0} - {1} секунд", startSecond, finishSecond);
        }
        return string.Format("{0} - {1} минут", startSecond / (float)60, finishSecond / (float)60);
    }

    private static string IntervalCountToString(int startValue, int finishValue)
    {
        if (finishValue < 0)
        {
            return string.Format("{0} раз и более", startValue);
        }
        return string.Format("{0} - {1} раз", startValue, finishValue);
    }

    public string GetTimeInterval(int value)
    {
        return GetIntervalToString(_timeIntervals, value, IntervalTimeToString);
    }

    public string GetMoneyInterval(int value)
    {
        return GetIntervalToString(_moneyIntervals, value, IntervalMoneyToString);
    }

    public string GetCountInterval(int value)
    {
        return GetIntervalToString(_countIntervals, value, IntervalCountToString);
    }
}
