using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the score of the current run and shows it in the score text.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public Text scoreText;

    private int score;

    public int GetScore()
    {
        return score;
    }

    public void SetScore(int value)
    {
        score = value;
        scoreText.text = score.ToString();
    }

    public void AddScore(int amount)
    {
        SetScore(score + amount);
    }
}
