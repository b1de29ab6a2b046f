/*
 * Builds a PersonCharacter from its init info at a given level.
 */
namespace Characters.CharacterPerson
{
	public interface ICalculatePersonCharacterService
	{
		PersonCharacter CalculatePersonCharacterLevel(InitInfoPersonCharacter initInfo, int level);
	}
}
