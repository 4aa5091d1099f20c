// Jobs H1-H3: the user record, the progress records in PlayerPrefs, and the debug/reset utilities
// (no callers in src: called here as a developer's tool would). Then the rules those records keep.
using System;
using UnityEngine;
using Xunit;

public class PersistenceTests
{
	// H1: the stage picked on the map goes into the record at once and is read back by the next start.
	[Fact]
	public void TheStagePickedOnTheMapIsWrittenToTheRecordAndReadBack()
	{
		Play.Launch();
		StageManager.SetStageLocked(4, false, 1);
		Play.Restart();
		Play.OpenMap();
		Play.Do("click Stage2");
		byte[] record = DataManager.loadRecord("UserRecord");
		Assert.Equal(29, record.Length);
		Assert.Equal(2, BitConverter.ToInt32(record, 14));

		Play.Restart();
		Assert.Equal(2, UserManager.GetInstance().Stage);
		Assert.Equal(4, UserManager.GetInstance().RealStage);
		Play.NoErrors();
	}

	// H1 rules: a record of the wrong length resets to the defaults (and is rewritten).
	[Fact]
	public void AForeignRecordResetsToDefaults()
	{
		Play.Launch();
		PlayerPrefs.SetString("UserRecord", Convert.ToBase64String(new byte[] { 1, 2, 3, 4, 5 }));
		Play.Restart();
		UserManager um = UserManager.GetInstance();
		Assert.Equal(1, um.Stage);
		Assert.Equal(1, um.SubStage);
		Assert.Equal(1000, um.Diamonds);
		Assert.Equal(200, um.KillEnemy);
		Assert.Equal("HIGH SCORE", um.GetUserName());
		Assert.Equal(29, DataManager.loadRecord("UserRecord").Length);
	}

	// H2: progress written by the stage, experience, enemy, hero-choice and lives jobs is what the next
	// start shows.
	[Fact]
	public void ProgressRecordsComeBackOnTheNextStart()
	{
		Play.Launch();
		StageManager.SetStageLocked(4, false, 1);
		StageManager.SetStageStars(3, 3, 1);
		StageManager.HighestStage = 3;
		StageManager.SetStageScore(1, 500);
		ExpManager.GetInstance().AddExp(300);
		CDEnemyManager.GetInstance().UnlockEnemy(0);
		LifeManager.GetInstance().UseLife(2);
		Play.Restart();
		Play.OpenMap();

		Assert.Equal("StageStar1", Play.Sprite("Stage1/stageBg"));
		Assert.Equal("StageOn", Play.Sprite("Stage2/stageBg"));
		Assert.Equal("StageOff", Play.Sprite("Stage3/stageBg"));
		Assert.Equal("3/2700", Play.Label("TotalStars"));
		Assert.Equal("Lv.2", Play.Label("_levelLabel"));
		Assert.Equal("300/1000", Play.Label("_expLabel"));
		Assert.Equal(500, StageManager.StageScore(1));
		Assert.Equal(3, StageManager.HighestStage);
		Assert.True(CDEnemyManager.GetInstance().IsEnemyUnlockByIndex(1));
		Assert.Equal(3, LifeManager.GetInstance().CurrentLives);
		Assert.Equal(1, PlayerPrefs.GetInt("EnemyUnlockRecord1", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("StageLockRecord14", 1));
		Assert.Equal(3, PlayerPrefs.GetInt("StarLockRecord13", 0));
		Play.NoErrors();
	}

	// H2 rules: stars, scores and the highest stage only rise; the highest stage reads at most 179.
	[Fact]
	public void StarsScoresAndTheHighestStageOnlyEverRise()
	{
		Play.Launch();
		StageManager.SetStageStars(5, 3, 1);
		StageManager.SetStageStars(5, 2, 1);
		Assert.Equal(3, StageManager.StageStars(5, 1));
		StageManager.SetStageStars(5, 4, 1);
		Assert.Equal(4, StageManager.StageStars(5, 1));
		Assert.Equal(0, StageManager.StageStars(5, 2));	// each difficulty has its own stars

		StageManager.SetStageScore(2, 300);
		StageManager.SetStageScore(2, 100);
		Assert.Equal(300, StageManager.StageScore(2));

		StageManager.HighestStage = 10;
		StageManager.HighestStage = 4;
		Assert.Equal(10, StageManager.HighestStage);
		StageManager.HighestStage = 500;
		Assert.Equal(179, StageManager.HighestStage);

		// The total counts every difficulty's stars.
		StageManager.SetStageStars(7, 2, 3);
		Assert.Equal(6, StageManager.TotalStageStars());
		Play.NoErrors();
	}

	// H2 rules: locks per difficulty. An unwritten stage reads locked; stage 1 reads unlocked and the
	// unlock is written; a lock can be written both ways; stages or difficulties out of range read
	// locked with no stars and take no writes.
	[Fact]
	public void LocksAreKeptPerDifficultyStageOneNeverLocksAndBadStagesReadLocked()
	{
		Play.Launch();
		Assert.True(StageManager.StageLocked(5, 2));
		Assert.False(PlayerPrefs.HasKey("StageLockRecord31"));
		Assert.False(StageManager.StageLocked(1, 3));
		Assert.Equal(0, PlayerPrefs.GetInt("StageLockRecord31", 1));

		StageManager.SetStageLocked(5, false, 2);
		Assert.False(StageManager.StageLocked(5, 2));
		Assert.True(StageManager.StageLocked(5, 1));
		StageManager.SetStageLocked(5, true, 2);
		Assert.True(StageManager.StageLocked(5, 2));

		StageManager.SetStageLocked(181, false, 1);
		StageManager.SetStageLocked(3, false, 4);
		StageManager.SetStageStars(3, 5, 4);
		Assert.True(StageManager.StageLocked(181, 1));
		Assert.True(StageManager.StageLocked(0, 1));
		Assert.True(StageManager.StageLocked(3, 4));
		Assert.False(PlayerPrefs.HasKey("StageLockRecord43"));
		Assert.Equal(0, StageManager.StageStars(3, 4));
		Assert.Equal(0, StageManager.StageStars(181, 1));
		Play.NoErrors();
	}

	// H3: SetToStage(t) opens real stages 2..t+1 in every difficulty with 5 stars and score 150.
	[Fact]
	public void SetToStageOpensTheStagesUpToItAndTheMapShowsThem()
	{
		Play.Launch();
		StageManager.SetStageLocked(10, false, 1);
		StageManager.GetInstance().SetToStage(3);
		Play.Restart();
		Play.OpenMap();
		for (int real = 2; real <= 4; real++)
			for (int mode = 1; mode <= 3; mode++)
			{
				Assert.False(StageManager.StageLocked(real, mode));
				Assert.Equal(5, StageManager.StageStars(real, mode));
			}
		Assert.Equal(150, StageManager.StageScore(4));
		Assert.True(StageManager.StageLocked(5, 1));
		Assert.True(StageManager.StageLocked(10, 1));	// later stages are locked again
		Assert.Equal(3, StageManager.HighestStage);
		// Node 1 holds real stages 1-3 (stars on 3 in hell), node 2 starts at real stage 4.
		Assert.Equal("StageStar3", Play.Sprite("Stage1/stageBg"));
		Assert.Equal("StageOn", Play.Sprite("Stage2/stageBg"));
		Assert.Equal("StageOff", Play.Sprite("Stage3/stageBg"));
		Play.NoErrors();
	}

	// H3: the reset tools clear what they own in PlayerPrefs; UserManager.ResetRecords only resets
	// the values in memory until the next write.
	[Fact]
	public void TheResetToolsClearTheirRecords()
	{
		Play.Launch();
		ExpManager.GetInstance().AddExp(300);
		CDEnemyManager.GetInstance().UnlockEnemy(0);
		CDEnemyManager.GetInstance().KilledOneEnemy(10);
		UserManager.GetInstance().AddDiamonds(500);

		ExpManager.GetInstance().ResetRecords();
		CDEnemyManager.GetInstance().ResetEnemyUnlocks();
		CDEnemyManager.GetInstance().ResetKilledEnemyRecords();
		UserManager.GetInstance().ResetRecords();
		Assert.Equal(1000, UserManager.GetInstance().Diamonds);
		Assert.False(CDEnemyManager.GetInstance().IsEnemyUnlockByIndex(1));
		Assert.Equal(0, CDEnemyManager.GetInstance().GetTotalKilledEnemy());

		Play.Restart();

		Play.OpenMap();
		Assert.Equal("Lv.1", Play.Label("_levelLabel"));
		Assert.Equal(0, ExpManager.GetInstance().GetCurrentExp());
		Assert.Equal(1500, UserManager.GetInstance().Diamonds);	// not flushed by ResetRecords
		Play.NoErrors();
	}
}
