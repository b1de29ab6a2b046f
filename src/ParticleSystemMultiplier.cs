/*
 * Scales every child particle system, restarts them, and destroys this object once none is alive.
 * Start size and speed take the full multiplier; lifetime takes the midpoint of multiplier and 1.
 */
using UnityEngine;

public class ParticleSystemMultiplier : MonoBehaviour
{
	public float multiplier = 1;
	
	ParticleSystem[] systems;

	void Start()
	{
		systems = GetComponentsInChildren<ParticleSystem>();

		foreach (var system in systems)
		{
			var main = system.main;

			main.startSizeMultiplier *= multiplier;

			main.startSpeedMultiplier *= multiplier;

			// Multiplier 3 gives lifetime ×2, and 0.5 gives ×0.75.
			main.startLifetimeMultiplier *= Mathf.Lerp(multiplier, 1, 0.5f);

			system.Clear();
			
			system.Play();
		}
	}

	bool IsNonAlive()
	{
		foreach (var system in systems)
		{
			if (system.IsAlive())
			{
				return false;
			}
		}

		return true;
	}
	
	void Update()
	{
		if (IsNonAlive())
		{
			Destroy(gameObject);
		}
	}
}
