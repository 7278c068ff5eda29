// Stand-in for Unity Standard Assets' third person AI character: AICharacterControl sends its
// object's NavMeshAgent to target each frame; ThirdPersonCharacter is a bare component.
using UnityEngine;
using UnityEngine.AI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class AICharacterControl : MonoBehaviour
	{
		public Transform target;

		void Update()
		{
			if (target != null)
				GetComponent<NavMeshAgent>().SetDestination(target.position);
		}
	}

	public class ThirdPersonCharacter : MonoBehaviour { }
}
