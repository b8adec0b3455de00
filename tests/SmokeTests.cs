using UnityEngine;
using Xunit;

public class SmokeTests
{
	[Fact]
	public void TwoClicksOnHelpLoadTopdown()
	{
		Play.Load("Help");
		Play.Click(400, 300);
		Assert.True(Play.Get<GUITexture>("Help2").enabled);
		Play.Click(400, 300);
		Assert.Equal("Topdown", Application.loadedLevelName);
	}
}
