using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StageFlowTests : EngineTest
{
	[Fact]
	public void LogoEndsAndTheGameLoadsTheMainMenu()
	{
		LoadExampleScene("Logo");
		RunUntil(() => Application.loadedLevelName == "MainMenu", 600);
		Assert.Contains("Logo:Action:Start", DesignEventNames());
	}
}
