// Stand-in for the Invector third person controller asset: the motor's values PlayerScript and
// TriggerActionScript set, and the character controller's animator states. Each …Start method puts
// the Animator into that action's state, each …End back into locomotion.
using UnityEngine;

namespace Invector
{
	public class vThirdPersonMotor : MonoBehaviour
	{
		public float timeScale = 1;
		public float currentHealth = 100;
		public bool crouch;
		public bool isWalkOnly;
		public bool receiveLeftStickInput = true;
	}
}

namespace Invector.CharacterController
{
	public class vTopDownController : vThirdPersonMotor
	{
		void Awake() => Locomotion();
		void Action(string state) => GetComponent<Animator>().Play(state);
		void Locomotion() => Action(crouch ? "Free Crouch" : "Free Movement");

		public void SetFiringStart() => Action("Firing");
		public void SetFiringStop() => Locomotion();
		public void ThrowBladesAnimationStart() => Action("ThrowBlades");
		public void ThrowBladesAnimationEnd() => Locomotion();
		public void ThrowKnivesAnimationStart() => Action("ThrowKnives");
		public void ThrowKnivesAnimationEnd() => Locomotion();
		public void SetKnockoutStart() => Action("KnockOut");
		public void SetKnockoutEnd() => Locomotion();
		public void SetCounterKnockoutStart() => Action("CounterKnockOut");
		public void SetCounterKnockoutEnd() => Locomotion();
		public void SetCounterKnockout2Start() => Action("CounterKnockOut2");
		public void SetCounterKnockout2End() => Locomotion();
		public void SetInterrogationEnd() => Locomotion();
		public void SetMelee1Start() => Action("SwordAttackA");
		public void SetMelee1End() => Locomotion();
		public void SetMelee2Start() => Action("SwordAttackB");
		public void SetMelee2End() => Locomotion();
		public void SetMelee3Start() => Action("SwordAttackC");
		public void SetMelee3End() => Locomotion();
		public void SetSword1Start() => Action("AttackA");
		public void SetSword1End() => Locomotion();
		public void SetSwordStart() => Action("AttackB");
		public void SetSword3Start() => Action("AttackC");
	}
}
