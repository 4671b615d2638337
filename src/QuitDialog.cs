/*
 * Sets the quit dialog's question and its yes and no labels from LocalizationManager, once, at
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitDialog : MonoBehaviour
{
    public LocalizationManager localizationManager;

    public Text quitText;
    public Text yesText;
    public Text noText;

    private void Start()
    {
        quitText.text = localizationManager.quitDialogText;
        yesText.text = localizationManager.yesText;
        noText.text = localizationManager.noText;
    }
}
