// Replacement for the outside leaderboard and achievements service: it keeps the best score for as
// long as the game runs and hands it back; achievements are written to the log.
using UnityEngine;

public class SocialManager : MonoSingleton<SocialManager>
{
    private int bestScore;

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void ReportAchievement(string id)
    {
        Debug.Log("Achievement: " + id);
    }

    public void SetHighscore(int score)
    {
        if (score > bestScore)
        {
            bestScore = score;
        }
    }

    public void GetHighscore()
    {
        MonoSingleton<PersistentDataManager>.Instance.Highscore = bestScore;
    }
}
