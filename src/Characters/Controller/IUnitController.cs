/*
 * Controls one unit: its PersonCharacter, side and combat flag, life check, attack, defence
 * against damage at an explosion point within a radius (2 by default), stopping and moving.
 */
using UnityEngine;

namespace Characters.Controller
{
	public interface IUnitController
	{
		void SetPersonCharacter(PersonCharacter personCharacter);
		PersonCharacter GetPersonCharacter();
		void SetSide(bool side);
		bool GetSide();
		void SetCombat(bool combat);
		bool IsLive();
		int Attack();
		Vector3 GetPosition();
		int Defence(int damage, Vector3 explosionPos, int idunitAttack, float radius = 2f);
		void Stop();
		float Move(Vector3 move, bool isOnlyRotation = false);
	}
}
