// The map dragged by its sections and nodes (A3), its farthest stages (A3, A5),
// the player's marker after victories, and the difficulty fallback of the stage panel (A6).
using UnityEngine;
using Xunit;

public class MapTests
{
	static float MapY { get { return MapPanel.GetInstance().transform.localPosition.y; } }

	/// Plays the stage panel's chosen stage to its victory (Play.PlayBattle) and taps the victory window's
	/// Next once its stars have shown.
	static void Win()
	{
		UnityEngine.Random.InitState(1);	// the board and the battle's chances, so that runs repeat
		Play.Do("click PlayGameButton");
		Play.Fast(30);	// the stage's target banner
		Play.PlayBattle();
		for (int i = 0; i < 200 && Play.Find("NextButton") == null; i++) Play.Fast(1);
		Play.Do("click NextButton");
		Play.Fast(20);
	}

	[Fact]
	public void A3_DraggingASectionOrANodeScrollsTheMapAndTheReleaseShowsTheNodesNearTheCentre()
	{
		Play.ToMap();
		Assert.Equal(-201f, MapY);
		Assert.Null(Play.Find("Stage20"));
		Play.Do("drag MapSec 40 -600");
		Assert.Equal(new Vector3(0, -801, 0), MapPanel.GetInstance().transform.localPosition);
		Assert.NotNull(Play.Find("Stage20"));
		Play.Do("drag Stage1 0 600");
		Assert.Equal(-201f, MapY);
		Assert.Null(Play.Find("Stage20"));
		Play.NoErrors();
	}

	[Fact]
	public void A5_TheFarthestStagesAreReachedAndOpenTheirPanel()
	{
		Play.ToMap(() =>
		{
			StageManager.SetStageLocked(136, false, StageManager.STAGE_NORMAL);
			StageManager.SetStageLocked(178, false, StageManager.STAGE_NORMAL);
			StageManager.HighestStage = 135;
		});
		Play.Click("Stage46");
		Play.Fast(15);
		Assert.Equal("Stage 46", Play.Label("titleLabel"));
		Assert.Equal("4", Play.Label("lifeLabel"));
		Play.Do("click StageCloseButton");
		Play.Fast(15);
		Play.Click("Stage60");
		Play.Fast(15);
		Assert.Equal("Stage 60", Play.Label("titleLabel"));
		Play.NoErrors();
	}

	// The marker moves on with a win of the last sub-stage (the map centres on the new stage); a win on the
	// marker's own stage leaves the stage panel open for the next sub-stage.
	[Fact]
	public void A3_TheMarkerFollowsThePlayerFromVictoryToVictory()
	{
		Play.ToMap(() => { for (int r = 1; r <= 9; r++) StageManager.SetStageLocked(r, false, StageManager.STAGE_NORMAL); });
		Play.Do("click Stage3", "click btnButton3");
		Win();
		Assert.Equal(-268f, MapY);
		Assert.False(MainView.GetInstance().IsStageViewShow());

		Play.Do("click Stage4", "click btnButton1");
		Win();
		Assert.Equal(2, UserManager.GetInstance().SubStage);
		Assert.True(MainView.GetInstance().IsStageViewShow());
		Assert.Equal(new Vector3(0, 0, 0), Play.Find("StagePanel").transform.localPosition);
		Assert.Equal("Stage 4", Play.Label("titleLabel"));
		Play.NoErrors();
	}

	// Hard chosen where stage 2's hard is not open yet: the panel falls back to normal, whose sub-stages play.
	[Fact]
	public void A6_HardNotYetOpenFallsBackToNormal()
	{
		Play.ToMap(() =>
		{
			for (int r = 1; r <= 6; r++) StageManager.SetStageLocked(r, false, StageManager.STAGE_NORMAL);
			StageManager.SetStageStars(6, 3, StageManager.STAGE_NORMAL);
		});
		Play.Do("click Stage2");
		Play.Fast(15);
		Play.Do("click hardButton2");
		Assert.Equal(1.1f, Play.Find("Hard1").transform.localScale.x, 3);
		Play.Do("click btnButton1");
		Assert.NotNull(Play.Find("PlayGameButton"));
		Play.NoErrors();
	}
}
