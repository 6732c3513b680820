using UnityEngine;

/// <summary>
/// The statistics facade: game, option and level events are counted through a StatisticService,
/// only when PrefMgr.GameTrackingEnabled(). Level metrics name the level started last.
/// </summary>
public class GamingStatsMgr {
	static GamingStatsMgr m_Instance;

	/// <summary>Null when tracking is off.</summary>
	StatisticService m_Service;
	string m_Level;

	GamingStatsMgr() {
		if (PrefMgr.GameTrackingEnabled()) {
			m_Service = new AnalyticsService();
			m_Service.Init();
		}
	}

	public static GamingStatsMgr GetInstance() {
		if (m_Instance == null) {
			m_Instance = new GamingStatsMgr();
		}
		return m_Instance;
	}

	public void NotifyGamePlay() {
		if (m_Service != null) {
			m_Service.NotifyGamePlay();
		}
	}

	public void NotifyGameQuit() {
		if (m_Service != null) {
			m_Service.NotifyGameQuit();
		}
	}

	public void NotifySelectedOption(string _Option) {
		if (m_Service != null) {
			m_Service.NotifyCustomMetric("SelectedOption", _Option, false);
		}
	}

	public void NotifyLevelStart(MthLevelInst _LevelInst) {
		m_Level = _LevelInst.m_Pto.FullLevelName();
		CountLevel("LevelStart");
	}

	public void NotifyLevelQuit() {
		CountLevel("LevelQuit");
	}

	public void NotifyLevelUndo() {
		CountLevel("LevelUndo");
	}

	/// <summary>Counts the end and reports the moves, stars and seconds of the result.</summary>
	public void NotifyLevelEnd(MthLevelResult _Result) {
		CountLevel("LevelEnd");
		if (m_Service != null) {
			m_Service.NotifyLevelAverageAndRangedMetric("Moves", m_Level, _Result.m_NbMove, false);
			m_Service.NotifyLevelAverageAndRangedMetric("Stars", m_Level, _Result.m_NbStar, false);
			m_Service.NotifyLevelAverageAndRangedMetric("Time", m_Level, Mathf.RoundToInt(_Result.m_Time), false);
		}
	}

	public void NotifyLevelReset(MthLevelResult _Result) {
		CountLevel("LevelReset");
	}

	void CountLevel(string _Metric) {
		if (m_Service != null) {
			m_Service.NotifyLevelCounterMetric(_Metric, m_Level, false);
		}
	}
}
