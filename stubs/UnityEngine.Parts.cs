// Stand-in for Unity's Animator, audio, navigation agent, UI and events (UnityEngine,
// UnityEngine.AI, UnityEngine.UI, UnityEngine.Events): only the members the scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public bool applyRootMotion;
		string state, next;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		// As in Unity, a new state shows from the animation update of the frame on.
		public void Play(string stateName) => next = stateName;
		public void CrossFade(string stateName, float transitionDuration) => next = stateName;
		internal void Apply() => state = next ?? state;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object value) ? (float)value : 0;
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) => this.state = state;
		public bool IsName(string name) => state == name;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float playingUntil;

		public bool isPlaying => Host.realtime < playingUntil;
		public void Play() => PlayOneShot(clip);

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null)
				playingUntil = System.Math.Max(playingUntil, Host.realtime + clip.length);
		}
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed;
		public float stoppingDistance;
		Vector3? destination;

		public float remainingDistance => destination == null ? float.PositiveInfinity : Vector3.Distance(transform.position, destination.Value);
		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		void Update()
		{
			if (destination == null)
				return;
			Vector3 gap = destination.Value - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = gap.magnitude <= step ? destination.Value : transform.position + gap.normalized * step;
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[System.Serializable]
	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}
