using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheSceneStartsAndRunsFramesWithoutAnError()
	{
		Play.Launch();
		Play.Fast(60);
		Play.NoErrors();
		Assert.Equal(0, UIManager.GetInstance().CurrentView());
		Assert.NotNull(Play.Find("PlayButton"));
	}

	[Fact]
	public void TheUserRecordIsReadBackFromItsFileAfterARestart()
	{
		Play.Launch();
		UserManager.GetInstance().AddDiamonds(234);
		UserManager.GetInstance().SubStage = 2;
		Play.Restart();
		Assert.Equal(1234, UserManager.GetInstance().Diamonds);
		Assert.Equal(2, UserManager.GetInstance().SubStage);
		byte[] record = DataManager.loadRecord("UserRecord");
		Assert.Equal(29, record.Length);
		Assert.Equal(1234, System.BitConverter.ToInt32(record, 22));
	}
}
