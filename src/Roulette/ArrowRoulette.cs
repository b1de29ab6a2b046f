/*
 * Returns the RouletteItem on a 2D collider overlapping a unit-radius circle at the arrow's
 * position.
 */
using UnityEngine;

namespace Roulette
{
public class ArrowRoulette : MonoBehaviour
{
    public RouletteItem Checked()
    {
        var overlapCircle = Physics2D.OverlapCircle(transform.position, 1.0f);

        return overlapCircle.GetComponent<RouletteItem>();
    }
}
}
