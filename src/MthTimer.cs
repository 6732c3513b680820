/*
 * Measures time elapsed since StartTimer and turns it into the fraction of m_TimeMax left, clamped
 * at zero and refreshed only when UpdateTime runs.
 */
using UnityEngine;

public class MthTimer {
	
	private float m_TimeSinceStart;       
	private float m_StartTime;
	
	public float m_TimeMax = 10f;
	
	public float m_PercentRemaining = 1f;
	
	public MthTimer ()
	{
	}
	
	public void OnGUI ()
	{
	}
	

	public void StartTimer()
	{
		m_StartTime = Time.time;
		m_PercentRemaining = 1f;
		UpdateTime();
	}
	
	public float GetCurrentTimeSinceStart ()
	{
		return Time.time - m_StartTime;
	}		
							
	public float GetLastUpdatedTimeSinceStart ()
	{
		return m_TimeSinceStart;
	}
		
		
		
	public void UpdateTime ()
	{
		m_TimeSinceStart = GetCurrentTimeSinceStart ();
		// With m_TimeMax 10, 4 seconds elapsed gives 0.6; past 10 seconds the value stays at 0.
		m_PercentRemaining = 1 - m_TimeSinceStart / m_TimeMax;

		if (m_PercentRemaining <= 0)
		{
			m_PercentRemaining = 0;
		}
	}
	
}
