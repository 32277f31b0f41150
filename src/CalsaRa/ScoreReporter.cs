namespace CalsaRa{
using UnityEngine;
using EasyMobile;

/// <summary>
/// Persistent singleton that reports scores to the EasyMobile leaderboards.
/// </summary>
public class ScoreReporter : MonoBehaviour
{
    public static ScoreReporter Instance;

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void ReportScore(int score, string leaderboard)
    {
        GameServices.ReportScore(score, leaderboard);
    }
}
}
