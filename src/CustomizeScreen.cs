/*
 * Runs the shop screen where the player buys and picks ball and theme skins with coins. Each time
 * the screen opens it switches to the balls tab, shows the coin balance and calls
 * OrganizeCustomizeScreen, which redraws prices, owned markers and the selected marker from values
 * read through PlayerPrefsManager. A button click leads either to a purchase or to a selection. A
 * purchase deducts coins, records the index, selects the item and redraws the screen. A selection
 * moves the marker and passes the index to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizeScreen : MonoBehaviour
{
    public GameManager gameManager;
    public LocalizationManager localizationManager;

    public Text customizeText;
    public Text ballsText;
    public Text themesText;

    public Text header1Text;
    public Text header2Text;
    public Text header3Text;

    public Text themes1Text;
    public Text themes2Text;
    public Text themes3Text;
    public Text themes4Text;
    public Text themes5Text;

    public Button ballsButton;
    public Button themesButton;
    /// <summary>
    /// Indexed in step with themePrices; each button needs children named selectedImage and
    /// PriceBackground/Text, and an Animator with a NoMoney trigger.
    /// </summary>
    public Button[] themeButtons;
    /// <summary>
    /// Indexed in step with ballPrices; the children are the same as on theme buttons, plus one
    /// named Image.
    /// </summary>
    public Button[] ballButtons;

    /// <summary>
    /// The colour of the active tab is also copied onto baseImage, so the backdrop matches the open
    /// tab.
    /// </summary>
    public Color activeBallsButton;    
    public Color activeThemesButton;
    public Color inactiveButton;

    public GameObject ballsScrollView;
    public GameObject themesScrollView;

    /// <summary>
    /// Needs at least as many entries as themeButtons, because OrganizeCustomizeScreen reads one
    /// price per button index.
    /// </summary>
    public int[] themePrices;
    public int[] ballPrices;

    public Image baseImage;

    public Text coinText;
    public Animator watchAdAnimator;

    // Start is called before the first frame update
    void Start()
    {
        // Labels are filled once; a later change in LocalizationManager is not picked up.
        customizeText.text = localizationManager.customizeButtonText;
        ballsText.text = localizationManager.ballsButtonText;
        themesText.text = localizationManager.themesButtonText;

        header1Text.text = localizationManager.header1;
        header2Text.text = localizationManager.header2;
        header3Text.text = localizationManager.header3;
        themes1Text.text = localizationManager.theme1;
        themes2Text.text = localizationManager.theme2;
        themes3Text.text = localizationManager.theme3;
        themes4Text.text = localizationManager.theme4;
        themes5Text.text = localizationManager.theme5;

        // In Unity, OnEnable runs before Start on first activation, so ActivateBallsView has
        // already run by this point.
        ballsButton.gameObject.GetComponent<Image>().color = activeBallsButton;
        baseImage.color = activeBallsButton;
        OrganizeCustomizeScreen();
    }

    private void OnEnable()
    {
        // Every time the screen is shown it goes back to the balls tab, whichever tab was open
        // before.
        ActivateBallsView();
        coinText.text = PlayerPrefsManager.GetMoney().ToString();
        OrganizeCustomizeScreen();
        watchAdAnimator.SetBool("WatchAd", true);
    }

    public void ActivateBallsView()
    {
        ballsButton.gameObject.GetComponent<Image>().color = activeBallsButton;
        themesButton.gameObject.GetComponent<Image>().color = inactiveButton;
        baseImage.color = activeBallsButton;
        ballsScrollView.SetActive(true);
        themesScrollView.SetActive(false);
        OrganizeCustomizeScreen();
    }

    public void ActivateThemesView()
    {
        ballsButton.gameObject.GetComponent<Image>().color = inactiveButton;
        themesButton.gameObject.GetComponent<Image>().color = activeThemesButton;
        baseImage.color = activeThemesButton;
        ballsScrollView.SetActive(false);
        themesScrollView.SetActive(true);
        OrganizeCustomizeScreen();
    }
    void OrganizeCustomizeScreen()
    {
        // The stored theme is a string index such as "2", parsed to find the button whose
        // selectedImage is shown; a non-numeric value makes int.Parse throw, and an index past the
        // array throws too.
        themeButtons[int.Parse(PlayerPrefsManager.GetTheme())].transform.Find("selectedImage").gameObject.SetActive(true);
        for (int i = 0; i < themeButtons.Length; i++)
        {
            themeButtons[i].transform.Find("PriceBackground/Text").GetComponent<Text>().text = themePrices[i].ToString();
            // Ownership is checked by searching the GetBoughtThemes string for ",i"; for example,
            // with ",0,3" the price tags on buttons 0 and 3 are hidden.
            if (PlayerPrefsManager.GetBoughtThemes().Contains(","+i.ToString()))
            {
                themeButtons[i].transform.Find("PriceBackground").gameObject.SetActive(false);
            }
        }

        ballButtons[int.Parse(PlayerPrefsManager.GetBall())].transform.Find("selectedImage").gameObject.SetActive(true);
        for (int i = 0; i < ballButtons.Length; i++)
        {
            ballButtons[i].transform.Find("PriceBackground/Text").GetComponent<Text>().text = ballPrices[i].ToString();
            if (PlayerPrefsManager.GetBoughtBalls().Contains("," + i.ToString()))
            {
                ballButtons[i].transform.Find("PriceBackground").gameObject.SetActive(false);
                // For an owned ball, the Image child is moved to the centre and scaled to 1.1
                // while the button is switched off, and the button is switched back on afterwards.
                Transform buttonImageTransform = ballButtons[i].transform.Find("Image");
                ballButtons[i].gameObject.SetActive(false);
                buttonImageTransform.localPosition = new Vector3(0f, 0f, 0f);
                buttonImageTransform.localScale = new Vector3(1.1f, 1.1f, 1f);
                ballButtons[i].gameObject.SetActive(true);
            }
        }
    }

    public void ThemeButtonClicked(int index)
    {
        // A theme not found as owned goes to BuyTheme at its listed price; otherwise it is only
        // selected.
        if (!PlayerPrefsManager.GetBoughtThemes().Contains(index.ToString()))
        {
            BuyTheme(index,themePrices[index]);
        }
        else
        {
            SelectTheme(index);
        }
    }
    void BuyTheme(int index,int themePrice)
    {
        // Example: with 120 coins and a price of 100, AddMoney(-100) leaves 20; with 80 coins only
        // the NoMoney animation plays and nothing is stored.
        if (PlayerPrefsManager.GetMoney() >= themePrice)
        {
            PlayerPrefsManager.AddMoney(-themePrice);
            PlayerPrefsManager.SetBoughtThemes("," + index.ToString());
            // Selection runs before the redraw, so OrganizeCustomizeScreen sees both the new
            // ownership entry and the newly stored theme.
            SelectTheme(index);
            OrganizeCustomizeScreen();
            coinText.text = PlayerPrefsManager.GetMoney().ToString();
        }
        else
        {
            themeButtons[index].GetComponent<Animator>().SetTrigger("NoMoney");
        }
    }
    void SelectTheme(int index)
    {
        // The comparison is on the stored string, so picking the theme already in use does
        // nothing; the old marker must be hidden before SetTheme, since both lookups read the
        // index back from PlayerPrefsManager.
        if (index.ToString()!= PlayerPrefsManager.GetTheme())
        {
            themeButtons[int.Parse(PlayerPrefsManager.GetTheme())].transform.Find("selectedImage").gameObject.SetActive(false);
            PlayerPrefsManager.SetTheme(index.ToString());
            themeButtons[int.Parse(PlayerPrefsManager.GetTheme())].transform.Find("selectedImage").gameObject.SetActive(true);
            // The stored value alone does not change the game; GameManager is told so that the new
            // theme is applied.
            gameManager.SetTheme(index);
        }
    }
    public void BallButtonClicked(int index)
    {
        
        // The same buy-or-select split as ThemeButtonClicked, using the ball ownership string and
        // ballPrices.
        if (!PlayerPrefsManager.GetBoughtBalls().Contains(index.ToString()))
        {
            BuyBall(index, ballPrices[index]);
        }
        else
        {
            SelectBall(index);
        }
    }
    void BuyBall(int index, int ballPrice)
    {
        if (PlayerPrefsManager.GetMoney() >= ballPrice)
        {
            PlayerPrefsManager.AddMoney(-ballPrice);
            // After a purchase, the flow matches BuyTheme: store ownership, select, redraw, then
            // refresh the coin label.
            PlayerPrefsManager.SetBoughtBalls("," + index.ToString());
            SelectBall(index);
            OrganizeCustomizeScreen();
            coinText.text = PlayerPrefsManager.GetMoney().ToString();
        }
        else
        {
            ballButtons[index].GetComponent<Animator>().SetTrigger("NoMoney");
        }
    }
    void SelectBall(int index)
    {
        // Picking the ball already in use does nothing; the old marker is hidden before the new
        // index replaces it.
        if (index.ToString() != PlayerPrefsManager.GetBall())
        {
            ballButtons[int.Parse(PlayerPrefsManager.GetBall())].transform.Find("selectedImage").gameObject.SetActive(false);
            PlayerPrefsManager.SetBall(index.ToString());
            ballButtons[int.Parse(PlayerPrefsManager.GetBall())].transform.Find("selectedImage").gameObject.SetActive(true);
            gameManager.SetBall(index);
        }
    }
}
