using UnityEngine;
using Xunit;

public class EnemiesTests : GameTest
{
	// Job 21: the recoverer an enemy drops gives Io life when Io reaches it, not before.
	[Fact]
	public void RecovererGivesLifeWhenIoComesNear()
	{
		StrageSingleton.BeginTrialPlay(1);
		StrageSingleton.CurrentMainPlay.Life = 2;
		GameObject io = Ally(new Vector3(10, 0, 0));
		RecovererLogic.Raise(Vector3.zero, 1.5f);

		Engine.Run(0.5f);
		Assert.Equal(2, StrageSingleton.CurrentMainPlay.Life);
		Assert.Equal(1, Count("Recoverer(Clone)"));

		io.transform.position = new Vector3(0.5f, 0, 0);
		Engine.Run(0.1f);
		Assert.Equal(3.5f, StrageSingleton.CurrentMainPlay.Life);
		Assert.Equal(0, Count("Recoverer(Clone)"));
	}
}
