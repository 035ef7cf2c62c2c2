/*
 * Gives a spring-like offset from changes in horizontal speed: each update adds the speed change,
 * decays the value toward zero by the damper and clamps it to the limits. GetCurrentValue scales
 * the result by the affect factor.
 */
using UnityEngine;

public class FakeSuspension
{
	private float m_value = 0;

	private float m_affect;
	private float m_damper;
	private Vector2 m_limits;

	private Vector3 m_lastVelocity = Vector3.zero;

	public FakeSuspension(float affect, Vector2 limits, float damper)
	{
		this.m_affect = affect;
		this.m_damper = damper;
		this.m_limits = limits;
		this.Reset();
	}

	public void Reset()
	{
		m_value = 0;
		m_lastVelocity = Vector3.zero;
	}

	public float GetCurrentValue()
	{
		return m_value * m_affect;
	}

	public void UpdateWithVelocity(Vector3 velocity, float multiplier)
	{
		Vector3 relevantVelocity = new Vector3(velocity.x, 0, velocity.z);

		float velocityChangeSum = relevantVelocity.magnitude - m_lastVelocity.magnitude;

		// Worked: speed going from 10 to 12 with multiplier 1 and a 0.02 s step adds 0.04 before
		// damping.
		m_value += velocityChangeSum * Time.fixedDeltaTime * multiplier;

		m_value = Mathf.Lerp(m_value, 0, Time.fixedDeltaTime * m_damper);

		m_value = Mathf.Clamp(m_value, m_limits.x, m_limits.y);

		m_lastVelocity = relevantVelocity;
	}
}
