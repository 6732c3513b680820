// Stand-in for the remote analytics service behind StatisticService, which can't be had here. It
// sends nothing: each call is recorded in the engine's event list as "stats CALL ARGS...".
// Compiled into the Game assembly (src/Game.csproj), so that it can implement StatisticService.
using UnityEngine;

public class AnalyticsService: StatisticService {
	static void Record(string _Call, params object[] _Args) {
		Host.AddEvent("stats " + _Call + (_Args.Length > 0 ? " " + string.Join(" ", _Args) : ""));
	}

	public void Init() { Record("Init"); }
	public void NotifyGamePlay() { Record("GamePlay"); }
	public void NotifyGameQuit() { Record("GameQuit"); }
	public void NotifyCustomMetric(string _Metric) { Record("Custom", _Metric); }
	public void NotifyCustomMetric(string _Metric, string _Group, bool unique) { Record("Custom", _Metric, _Group, unique); }
	public void NotifyLevelCounterMetric(string _Metric, string _Level, bool unique) { Record("LevelCounter", _Metric, _Level, unique); }
	public void NotifyLevelAverageMetric(string _Metric, string _Level, int value, bool unique) { Record("LevelAverage", _Metric, _Level, value, unique); }
	public void NotifyLevelRangedMetric(string _Metric, string _Level, int value, bool unique) { Record("LevelRanged", _Metric, _Level, value, unique); }
	public void NotifyLevelAverageAndRangedMetric(string _Metric, string _Level, int value, bool unique) { Record("LevelAverageAndRanged", _Metric, _Level, value, unique); }
}
