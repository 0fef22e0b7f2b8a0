/*
 * Dialogue step that offers up to three branches. Activate labels the choice box's three buttons,
 * hides a button whose text is empty, shows the speaker and subscribes one handler per button. The
 * clicked handler unsubscribes all three, hides the box and activates only that choice's next
 * element.
 */
using System;
using ScriptableObjectDropdown;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialougeChoice : DialougeElement
{
    [SerializeField] private bool triggerNow;

    /// <summary>
    /// One option: its button label and the element activated when it is picked; a null next ends
    /// the conversation on that branch.
    /// </summary>
    [Serializable]
    public struct DialogueChoice
    {
        public string text;
        public DialougeElement next;
    }

    [ScriptableObjectDropdown(typeof(DialogueCharacterScriptableObject))]
    public ScriptableObjectReference characterReference;
    private DialogueCharacterScriptableObject character;
    public DialogueChoice choice1;
    public DialogueChoice choice2;
    public DialogueChoice choice3;

    private DialogueChoiceBox dialogueBox;

    Button[] choiceButtons;

    void Start()
    {
        GameObject[] dialogues = GameObject.FindGameObjectsWithTag("DialogueBox");

        foreach (GameObject dialogue in dialogues)
        {
            if (dialogue.name == "DialogueBoxChoice")
            {
                dialogueBox = dialogue.GetComponent<DialogueChoiceBox>();
                break;
            }
        }
        character = (DialogueCharacterScriptableObject)characterReference.value;
    }

    // Update is called once per frame
    void Update()
    {
        if (triggerNow)
        {
            triggerNow = false;
            Activate();
        }
    }

    public override void Activate()
    {
        // Clears handlers left from an earlier activation, so a second call does not leave a
        // button firing twice.
        RemoveListeners();

        dialogueBox.choice1.onClick.AddListener(Button1Clicked);
        dialogueBox.choice2.onClick.AddListener(Button2Clicked);
        dialogueBox.choice3.onClick.AddListener(Button3Clicked);

        dialogueBox.choice1.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = choice1.text;
        dialogueBox.choice2.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = choice2.text;
        dialogueBox.choice3.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = choice3.text;

        // An empty or null text hides its button.
        dialogueBox.choice1.gameObject.SetActive(!string.IsNullOrEmpty(choice1.text));
        dialogueBox.choice2.gameObject.SetActive(!string.IsNullOrEmpty(choice2.text));
        dialogueBox.choice3.gameObject.SetActive(!string.IsNullOrEmpty(choice3.text));

        dialogueBox.Display();
        // Name and mugshot are set only when present, so a missing portrait keeps whatever sprite
        // the box showed last.
        if (character.displayName != "" && character.displayName != null) dialogueBox.SetCharacterName(character.displayName);

        if (character.mugshot != null) dialogueBox.SetMugshot(character.mugshot);
    }

    private void Button1Clicked()
    {
        // Unsubscribing first stops a later click on this shared box from running this choice
        // again after the conversation moves on.
        RemoveListeners();
        dialogueBox.Hide();
        choice1.next?.Activate();
    }

    private void Button2Clicked()
    {
        RemoveListeners();
        dialogueBox.Hide();
        choice2.next?.Activate();
    }

    private void Button3Clicked()
    {
        RemoveListeners();
        dialogueBox.Hide();
        choice3.next?.Activate();
    }

    private void RemoveListeners()
    {
        dialogueBox.choice1.onClick.RemoveListener(Button1Clicked);
        dialogueBox.choice2.onClick.RemoveListener(Button2Clicked);
        dialogueBox.choice3.onClick.RemoveListener(Button3Clicked);
    }

}
