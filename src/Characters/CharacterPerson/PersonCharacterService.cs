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
            var personScriptable = new PersonCharacter();
            personScriptable.id = initInfo.id;
            personScriptable.type = initInfo.type;
            personScriptable.name = initInfo.name;
            personScriptable.speed = initInfo.speed;
            // Build time grows in a straight line with level: level 1 uses timeCreate, and each
            // level after adds deltaTime.
            personScriptable.timeCreate = initInfo.timeCreate + initInfo.deltaTime * (level - 1);
            personScriptable.color = initInfo.color;
            personScriptable.level = level;
            // Level 1 gives sqrt(100*0.5) = 7.07, rounded to 7; level 3 gives sqrt(200*0.5) = 10.
            var keffHealth = (int)Mathf.Round(Mathf.Sqrt(((POWER_LEVEL_1 + DELTA_POWER_LEVEL * (level - 1)) * KEFF_HP_DMG)));
            personScriptable.health = (int)Mathf.Round(initInfo.kHealth * keffHealth
                                                       * Mathf.Sqrt(Mathf.Pow(personScriptable.timeCreate, 2) * Mathf.Pow(initInfo.timeWaitAttack, 2) / Mathf.Pow(initInfo.countVictim, 2)));
            // With keffHealth 7 and kHealth 2, damage = round(14 / 2) = 7.
            personScriptable.damage = (int)Mathf.Round(Mathf.Round(keffHealth / KEFF_HP_DMG) / initInfo.kHealth);
            // A countVictim of zero makes the health line above divide by zero.
            personScriptable.power = (int)Mathf.Round(personScriptable.health * personScriptable.damage *
                                     initInfo.countVictim / personScriptable.timeCreate / initInfo.timeWaitAttack);
            personScriptable.pointKill = personScriptable.power / 10;
            personScriptable.defences = initInfo.defences;
            personScriptable.waitSecondAttack = initInfo.timeWaitAttack;
            personScriptable.price = POWER_LEVEL_1;
            // Total cost: 100, plus 150 at level 1 and 200 at level 2, so level 2 costs 450.
            for (int i = 1; i < level + 1; i++)
            {
                personScriptable.price += POWER_LEVEL_1 + DELTA_POWER_LEVEL * i;
            }
            return personScriptable;
        }
    }
}
