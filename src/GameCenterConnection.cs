using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterConnection : MonoBehaviour
{
    //单点对象
    private static GameCenterConnection _instance;

    // Record game center leader board data
    private string _leaderBoardID;

    // Record game center leader board data
    private long _score;

    public GameCenterConnection()
    {
    }

    // Use this for initialization
    void Start()
    {
        // The instance exists only after Start has run; GetInstance returns null before that.
        _instance = this;

        this.InitGameCenter();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static GameCenterConnection GetInstance()
    {
        return _instance;
    }

    // Initialize game center connections
    public void InitGameCenter()
    {
        Debug.Log("*** InitGameCenter: start = ");
        // authenticate user:
        Social.localUser.Authenticate(HandleAuthenticated);
    }

    // This function gets called when Authenticate completes
    // Note that if the operation is successful, Social.localUser will contain data from the server. 
    void HandleAuthenticated(bool success)
    {
        Debug.Log("*** HandleAuthenticated: success = " + success);
        if (success)
        {
            // Do nothing now.
        }
        else
        {
            // Do nothing now.
        }
    }

    // Report progress for achievements
    public void ReportProgress(string achievementId, double progress)
    {
        // Procceed only after authentication is successful.
        if(Social.localUser.authenticated){
            // report progress
            Social.ReportProgress(achievementId, progress, HandleProgressReported);
        }
    }

    // This function gets called when the report progress operation completes.
    void HandleProgressReported(bool success)
    {
        Debug.Log("*** HandleProgressReported: success = " + success);
    }
    
    // Show the achievements page of game center UI.
    public void ShowAchievements(){
        // Procceed only after authentication is successful.
        if(Social.localUser.authenticated){
            Social.ShowAchievementsUI();
        }else{
            // Do nothing.
        }
    }
    
    /// <summary>
    /// This body is empty, so the success path in HandleAuthenticatedReportScore reports nothing.
    /// </summary>
    public void ReportScore(string leaderboardId, long score)
    {
    }
    
    // Handle the result after calling authenticating the game center account.
    private void HandleAuthenticatedReportScore(bool success)
    {
        if(success){
            // Add score to leader board.
            this.ReportScore(_leaderBoardID, _score);
        }
    }
    
    // This function gets called when the Score report completes.
    public void HandleScoreReported(bool success)
    {
        Debug.Log("*** HandleScoreReported: success = " + success);
    }
    
    private void HandleAuthenticatedShowLeaderboard(bool success)
    {
        if(success){
            Social.ShowLeaderboardUI();
        }
    }
    
    public void ShowLeaderboard()
    {
        Social.localUser.Authenticate(HandleAuthenticatedShowLeaderboard);
    }
}
