using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine holding the managers that the scripts find by name.
public abstract class Scene
{
	protected readonly GameManager gm;

	protected Scene()
	{
		Host.Reset();
		gm = Level.Managers();
	}
}
