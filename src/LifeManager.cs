using UnityEngine;

// Summary: The player's lives, spent to play a stage and refilled with diamonds or coins, and the
// count of failed stages (for the first-failure hint), kept in PlayerPrefs.
public class LifeManager
{
	public const int DEFAULT_MAX_LIVES = 5;
	
	private const string CURRENT_LIVES_RECORD = "CurrentLivesRecord";
	private const string MAX_LIVES_RECORD = "MaxLivesRecord";
	private const string FAILED_TIMES_RECORD = "FailedTimesRecord";
	private const string FIRST_FAILED_TRAINED_RECORD = "FirstFailedTrainedRecord";
	
	private static LifeManager _instance;
	
	private int _currentLives;
	private int _maxLives;
	
	private LifeManager()
	{
		_maxLives = PlayerPrefs.GetInt(MAX_LIVES_RECORD, DEFAULT_MAX_LIVES);
		_currentLives = PlayerPrefs.GetInt(CURRENT_LIVES_RECORD, _maxLives);
	}
	
	public static LifeManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new LifeManager();
		}
		return _instance;
	}
	
	private void Flush()
	{
		PlayerPrefs.SetInt(CURRENT_LIVES_RECORD, _currentLives);
		PlayerPrefs.SetInt(MAX_LIVES_RECORD, _maxLives);
		PlayerPrefs.Save();
	}
	
	public int CurrentLives
	{
		get { return _currentLives; }
	}
	
	public int MaxLives
	{
		get { return _maxLives; }
	}
	
	public bool LifeFull
	{
		get { return _currentLives >= _maxLives; }
	}
	
	public void UseLife(int n)
	{
		_currentLives -= n;
		Flush();
	}
	
	public void AddLifeToFull()
	{
		_currentLives = _maxLives;
		Flush();
	}
	
	public void RefillLives()
	{
		_currentLives = _maxLives;
		Flush();
	}
	
	public void IncreaseMaxLifeByN(int n)
	{
		_maxLives += n;
		Flush();
	}
	
	// Counts the failure, so that IsFirstFailling tells whether it was the player's first.
	public void NotifyStageFailed()
	{
		PlayerPrefs.SetInt(FAILED_TIMES_RECORD, PlayerPrefs.GetInt(FAILED_TIMES_RECORD, 0) + 1);
		PlayerPrefs.Save();
	}
	
	public bool IsFirstFailling()
	{
		return PlayerPrefs.GetInt(FAILED_TIMES_RECORD, 0) == 1;
	}
	
	public bool IsFirstFailedTrained()
	{
		return PlayerPrefs.GetInt(FIRST_FAILED_TRAINED_RECORD, 0) == 1;
	}
	
	public void SetFirstFailedTrained()
	{
		PlayerPrefs.SetInt(FIRST_FAILED_TRAINED_RECORD, 1);
		PlayerPrefs.Save();
	}
}
