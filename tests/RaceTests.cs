using UnityEngine;
using Xunit;

public class RaceTests
{
	[Fact]
	public void J1_PassingWaypointsInOrderMovesTheRaceOn() {
		Game.StartRace(26f);
		Hands.Run(6f);
		Assert.True(Game.Rank.GetCheckpoints() >= 2);
		Assert.StartsWith("SCORE ", Game.Label("Score"));
		Assert.Equal("RANK 1/3", Game.Label("Position"));
		Game.NoScriptErrors();
	}
}
