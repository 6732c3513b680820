using UnityEngine;

/// <summary>
/// Metrics are identified by a metric name plus either a group or a level. When unique is set, a
/// metric counts at most once per app session. The level metrics report counts, averages, min/max
/// ranges, or both averages and ranges of the integer values passed in.
/// </summary>
public interface StatisticService
{
	/// <summary>
	/// Initializes this instance.
	/// </summary>
	void Init();
	
	/// <summary>
	/// Notifies the game was started and played.
	/// </summary>
	void NotifyGamePlay();
	
	/// <summary>
	/// Notifies the game was quitted.
	/// </summary>
	void NotifyGameQuit();
	
	/// <summary>
	/// Notify the statistic with a custom value. Normally used for engagement.
	/// </summary>
	/// <param name="_Metric">The metric string value.</param>
	void NotifyCustomMetric(string _Metric);
	
	/// <summary>
	/// Notify the statistic with a custom value for a group.
	/// </summary>
	/// <param name="_Metric">The metric string value.</param>
	/// <param name="_Group">the group value.</param>
	/// <param name="unique">flags the counter as unique per app session (only count once per app session)</param>
	void NotifyCustomMetric(string _Metric, string _Group, bool unique);
	
	/// <summary>
	/// Notify a metric by counting the number of entries at a certain level.
	/// </summary>
	/// <param name="_Metric">The metric string value.</param>
	/// <param name="_Level">The level at which this metric occurred.</param>
	/// <param name="unique">flags the counter as unique per app session (only count once per app session)</param>
	void NotifyLevelCounterMetric(string _Metric, string _Level, bool unique);
	
	/// <summary>
	/// Notify a metric by an average value at a certain level;
	/// </summary>
	/// <param name="_Metric">The metric string value.</param>
	/// <param name="_Level">The level at which this metric occurred.</param>
	/// <param name="value">The value corresponding to this metric.</param>
	/// <param name="unique">flags the counter as unique per app session (only count once per app session)</param>
	void NotifyLevelAverageMetric(string _Metric, string _Level, int value, bool unique);
	
	/// <summary>
	/// Notify a metric by a values at a certain level. This is used to get the minimum
	/// and maximum vaules along an average.
	/// </summary>
	/// <param name="_Metric">The metric string value.</param>
	/// <param name="_Level">The level at which this metric occurred.</param>
	/// <param name="value">The value corresponding to this metric.</param>
	/// <param name="unique">flags the counter as unique per app session (only count once per app session)</param>
	void NotifyLevelRangedMetric(string _Metric, string _Level, int value, bool unique);
	
	/// <summary>
	/// Notify a metric by a a value at a certain level. This is used to get the minimum
	/// and maximum vaules along an average.
	/// </summary>
	/// <param name="_Metric">The metric string value.</param>
	/// <param name="_Level">The level at which this metric occured.</param>
	/// <param name="value">The value corresponding to this metric.</param>
	/// <param name="unique">flags the counter as unique per app session (only count once per app session)</param>
	void NotifyLevelAverageAndRangedMetric(string _Metric, string _Level, int value, bool unique);
}
