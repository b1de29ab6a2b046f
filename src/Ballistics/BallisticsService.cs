/*
 * Turns a shooter position and a target position into a unit launch direction and a force for a
 * thrown shell. Calculate picks a plan from the height difference and, for level shots, from a
 * raycast obstacle test; each plan returns an elevation angle and a force in the private Pair. The
 * angle then tilts the flat direction to the target upward. Force and launch speed are linked by v
 * = T * force / mass.
 */
using System;
using Characters.Controller;
using UnityEngine;

namespace Ballistics
{
    public class ParamsShotShell
    {
        public ParamsShotShell(Vector3 normaleForce, float force)
        {
            this.normaleForce = normaleForce;
            this.force = force;
        }

        public Vector3 normaleForce { get; private set; }
        public float force { get; private set; }
    }

    public class BallisticsService : IBallistics
    {
        private const float G = 9.8f;
        /// <summary>
        /// Seconds over which the throw force acts; both plans convert between force and launch
        /// speed with it.
        /// </summary>
        private const float T = 0.1f;

        public ParamsShotShell Calculate(Vector3 positionUnit, bool side, Vector3 positionTarget, float mass, float forceMax)
        {
            var deltaH = positionTarget.y - positionUnit.y;

            var obstacle = GetObstacle(positionUnit, side, positionTarget);
            Pair pair = new Pair(1, 1);
            // Only exactly level shots use the obstacle; any height difference goes to the hollow
            // or hill plan whatever the raycast found.
            if (Math.Abs(deltaH) < 1e-6)
            {
                var distance = (positionTarget - positionUnit).magnitude;
                if (obstacle == null)
                {// { наклнений угол, начальная сила броска }
                    pair = PlanNotObstacle(distance, forceMax, mass);
                }
                else
                {
                    var height = GetHeightObstacle(positionUnit, obstacle.position);
                    pair = PlanWithObstacle(distance, height, mass);
                }
            }
            else
            {
                if (deltaH > 0)
                {
                    pair = HollowNotObstacle(positionUnit, positionTarget, mass);
                }
                else
                {
                    pair = HillNotObstacle(positionUnit, positionTarget, mass, 3);

                }
            }
            var direction = new Vector3(positionTarget.x - positionUnit.x, 0, positionTarget.z - positionUnit.z).normalized;// вектор нормали
            // A horizontal unit vector scaled by cos, plus sin on y, already has length 1; the
            // hill plan's angle of 0 gives a flat throw.
            direction *= (float)Math.Cos(pair.angleRun);
            direction.y += (float)Math.Sin(pair.angleRun);
            direction = direction.normalized; // вектор нормали 
            return new ParamsShotShell(direction, pair.force);
        }

        /// <summary>
        /// Solves the mirrored uphill shot from the target back to the unit with a stretch of 3,
        /// then keeps only the horizontal part of its force for a flat throw.
        /// </summary>
        private Pair HillNotObstacle(Vector3 positionUnit, Vector3 positionTarget, float mass, float keff = 3)
        {
            var holPair = HollowNotObstacle(positionTarget, positionUnit, mass, keff);
            return new Pair(0, (float)Math.Cos(holPair.angleRun) * holPair.force);
        }

        private Pair HollowNotObstacle(Vector3 positionUnit, Vector3 positionTarget, float mass, float keff = 1.5f)
        {
            var distance = (positionTarget - positionUnit).magnitude;
            var deltaH = positionTarget.y - positionUnit.y;
            // Elevation angle of the straight line to the target, so distance * cos(aH) below is
            // the horizontal distance in any direction.
            var aH = (float)Math.Asin(deltaH / distance);
            // keff stretches the horizontal distance, which lowers the angle PlanWithObstacle
            // derives from deltaH; a horizontal gap of 4 becomes 6 with the default 1.5.
            distance = (float)(keff * distance * Math.Cos(aH));
            return PlanWithObstacle(distance, deltaH, mass);
        }

        private Pair PlanNotObstacle(float distance, float forceMax, float mass)
        {
            var v = T * forceMax / mass;
            // Range formula R = v^2 sin(2a) / g, solved for a; a distance past the maximum range
            // gets the 45 degrees of the longest throw.
            var angleRun = (float)Math.Asin(Math.Min(G * distance / Math.Pow(v, 2), 1)) / 2;// angleRun
            // With forceMax 100 and mass 1, v = 10; a distance of 5 gives asin(0.49) / 2, about
            // 0.26 rad or 15 degrees, and the force stays at forceMax.
            return new Pair(angleRun, forceMax);
        }

        private Pair PlanWithObstacle(float distance, float hight, float mass)
        {
            // A parabola with launch angle a and range d peaks at d * tan(a) / 4, so this angle
            // puts the apex at hight. Distance 10 and hight 2.5 give 45 degrees, speed sqrt(98)
            // about 9.9, and force about 99 times mass.
            var angleRun = (float)Math.Atan(4 * hight / distance);// angleRun
            float force = (float)(mass * Math.Sqrt(G * distance / Math.Sin(2 * angleRun)) / T);
            return new Pair(angleRun, force);
        }

        /// <summary>
        /// Casts an unlimited ray from the unit toward the target. A hit on a unit-tagged collider
        /// counts only when that unit is on the same side, so an enemy, the target included, is no
        /// obstacle; any other collider is. No hit gives null.
        /// </summary>
        private Transform GetObstacle(Vector3 positionUnit, bool side, Vector3 positionTarget)
        {
            RaycastHit hit;
            Transform obstacle = null;
            if (Physics.Raycast(positionUnit, positionTarget - positionUnit, out hit))
            {
                var unit = Characters.CharacterPerson.UnitHelper.GetUnit(hit.collider);
                if (unit != null)
                {
                    var controller = unit.GetComponent<IUnitController>();
                    if (controller.GetSide() == side)
                    {
                        obstacle = unit;
                    }
                }
                else
                {
                    obstacle = hit.collider.transform;
                }

            }
            return obstacle;
        }

        /// <summary>
        /// Raises both ends of the ray by 1 until the line is clear or the target end is 10 above
        /// the unit; the result, a height above the unit, is at most 10.
        /// </summary>
        private float GetHeightObstacle(Vector3 positionUnit, Vector3 positionTarget)
        {
            float hightMAX = 10;
            float hightUnit = positionUnit.y;
            positionTarget.y += 1;
            positionUnit.y += 1;
            while (positionTarget.y - hightUnit < hightMAX && Physics.Raycast(positionUnit, positionTarget - positionUnit))
            {
                positionTarget.y++;
                positionUnit.y++;
            }
            return positionTarget.y - hightUnit;
        }

        private class Pair
        {
            public Pair(float angleRun, float force)
            {
                this.angleRun = angleRun;
                this.force = force;
            }
            public float angleRun { get; private set; }
            public float force { get; private set; }
        }
    }
}
