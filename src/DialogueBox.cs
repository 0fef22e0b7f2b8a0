/*
 * Shows or hides a dialogue panel through its CanvasGroup and sets the speaker name, body text and
 * portrait. DialogueLine drives it, listens to its button and plays its voice while typing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogueBox : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI bodyText;
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private Image mugshot;
    [SerializeField] private GameObject nameBar;
    [SerializeField] private CanvasGroup canvasGroup;

    public AudioSource voice;

    public Button button;

    // Start is called before the first frame update
    void Start()
    {
        Hide();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Display()
    {
        canvasGroup.alpha = 1f;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
    }
    public void Hide()
    {
        canvasGroup.alpha = 0f;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

        // Clearing here means a later speaker without a name shows no stale name, since
        // SetCharacterName is what reopens the name bar.
        bodyText.text = "";
        nameText.text = "";

        nameBar.SetActive(false);

    }

    public void SetCharacterName(string name)
    {
        nameBar.SetActive(true);
        nameText.text = name;
    }

    public void SetText(string text)
    {
        bodyText.text = text;
    }

    public void SetMugshot(Sprite sprite)
    {
        mugshot.sprite = sprite;
    }
}
