/*
 * Receives enemy and player characters through Init, changes them by Add and Remove, and answers
 * NextEnemy with an int.
 */
namespace Battle.ArtificialIntelligence
{
	public interface IArtificialIntelligence
	{
		void Init(PersonCharacter[] characterEnemyUnits, PersonCharacter[] characterPlayerUnits);
		void Add(PersonCharacter person, bool isPlayer);
		void Remove(PersonCharacter person, bool isPlayer);
		int NextEnemy();
	}
}
