/*
 * Panel for a dialogue choice, shown or hidden through its CanvasGroup, with the speaker name,
 * text and portrait. It also holds three buttons that DialougeChoice labels, hides when a choice
 * is unused and wires to its branches.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogueChoiceBox : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI bodyText;
    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private Image mugshot;
    [SerializeField] private GameObject nameBar;
    [SerializeField] private CanvasGroup canvasGroup;

    public Button choice1;
    public Button choice2;
    public Button choice3;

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
        // With raycasts no longer blocked, clicks reach the world again while no choice is open.
        canvasGroup.blocksRaycasts = false;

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
