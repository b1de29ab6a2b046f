/*
 * Builds a PersonCharacter for a given level from base info: fixed fields are copied, creation
 * time grows by deltaTime per level, and health, damage, power, kill points and price are derived
 * from a level coefficient.
 */
using UnityEngine;

namespace Characters.CharacterPerson
{
    public class PersonCharacterService : ICalculatePersonCharacterService
    {
        private const int POWER_LEVEL_1 = 100;
        private const int DELTA_POWER_LEVEL = 50;
        private const float KEFF_HP_DMG = 0.5f;


        public PersonCharacter CalculatePersonCharacterLevel(InitInfoPersonCharacter initInfo, int level)
        {
            var personCharacter = new PersonCharacter();
            personCharacter.id = initInfo.id;
            personCharacter.type = initInfo.type;
            personCharacter.name = initInfo.name;
            personCharacter.speed = initInfo.speed;
            personCharacter.timeCreate = initInfo.timeCreate + initInfo.deltaTime * (level - 1);
            personCharacter.color = initInfo.color;
            personCharacter.level = level;
            // Level coefficient: level 1 gives round(sqrt(100 * 0.5)) = 7, and level 3 gives
            // round(sqrt(200 * 0.5)) = 10.
            var keffHealth = (int)Mathf.Round(Mathf.Sqrt(((POWER_LEVEL_1 + DELTA_POWER_LEVEL * (level - 1)) * KEFF_HP_DMG)));
            // The square root of squares is the absolute value of timeCreate * timeWaitAttack /
            // countVictim, so countVictim must be nonzero.
            personCharacter.health = (int)Mathf.Round(initInfo.kHealth * keffHealth
                                                       * Mathf.Sqrt(Mathf.Pow(personCharacter.timeCreate, 2) * Mathf.Pow(initInfo.timeWaitAttack, 2) / Mathf.Pow(initInfo.countVictim, 2)));
            // With coefficient 7 and kHealth 2: round(7 / 0.5) = 14, then 14 / 2 = 7.
            personCharacter.damage = (int)Mathf.Round(Mathf.Round(keffHealth / KEFF_HP_DMG) / initInfo.kHealth);
            personCharacter.power = (int)Mathf.Round(personCharacter.health * personCharacter.damage *
                                     initInfo.countVictim / personCharacter.timeCreate / initInfo.timeWaitAttack);
            personCharacter.pointKill = personCharacter.power / 10;
            personCharacter.defences = initInfo.defences;
            personCharacter.waitSecondAttack = initInfo.timeWaitAttack;
            personCharacter.price = POWER_LEVEL_1;
            // Price adds 100 + 50 * i for each level i: level 1 costs 100 + 150 = 250, and level 2
            // costs 450.
            for (int i = 1; i < level + 1; i++)
            {
                personCharacter.price += POWER_LEVEL_1 + DELTA_POWER_LEVEL * i;
            }
            return personCharacter;
        }
    }
}
