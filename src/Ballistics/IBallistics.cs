/*
 * Turns a unit's position, side, target, mass and maximum force into shot parameters.
 */
using UnityEngine;

namespace Ballistics
{
	public interface IBallistics
	{
		ParamsShotShell Calculate(Vector3 positionUnit, bool side, Vector3 positionTarget, float mass, float forceMax);
	}
}
