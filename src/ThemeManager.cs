/*
 * Holds the colours and sprites set in the inspector; GameManager indexes backgroundColors,
 * obstacleSprites and spikeSprites by theme number, and throwables by ball number.
 */
using UnityEngine;

public class ThemeManager : MonoBehaviour
{
    public Color[] backgroundColors;
    /// <summary>
    /// For theme indices 0 to 4, GameManager gives each turner a random sprite from the matching
    /// array.
    /// </summary>
    public Sprite[] turnerTheme0;
    public Sprite[] turnerTheme1;
    public Sprite[] turnerTheme2;
    public Sprite[] turnerTheme3;
    public Sprite[] turnerTheme4;

    [Space]
    public Sprite[] throwables;
    public Sprite[] obstacleSprites;
    public Sprite[] spikeSprites;

    private void Start()
    {

    }

    private void Update()
    {

    }
}
