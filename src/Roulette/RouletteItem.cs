/*
 * A roulette entry: its name, action, prefab and item type.
 */
using UnityEngine;

namespace Roulette
{
	public interface RouletteItem
	{
		string GetName ();
		void Action ();
		GameObject GetPrefab ();
		RouletteItemType GetType ();
	}
}
