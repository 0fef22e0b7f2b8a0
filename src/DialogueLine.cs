/*
 * Runs one dialogue step on the left or right box, found by name among the objects tagged
 * DialogueBox. It types each line one character at a time with a voice sound, and the box's button
 * advances between lines and closes the step after the last line. Finish hides the box, drops the
 * button listener and activates the next element.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using ScriptableObjectDropdown;

public class DialogueLine : DialougeElement
{
    [ScriptableObjectDropdown(typeof(DialogueCharacterScriptableObject))]
    public ScriptableObjectReference characterReference;
    private DialogueCharacterScriptableObject character;

    [SerializeField] private bool isLeft;
    [SerializeField] private bool triggerNow;
    public string[] lines;

    [SerializeField] private DialougeElement nextDialogueElement;

    private DialogueBox dialogueBox;

    bool buttonPressed = false;
    // Start is called before the first frame update
    void Start()
    {
        GameObject[] dialogues = GameObject.FindGameObjectsWithTag("DialogueBox");
        string name = isLeft ? "DialogueBoxL" : "DialogueBoxR";

        foreach (GameObject dialogue in dialogues)
        {
            if (dialogue.name == name)
            {
                dialogueBox = dialogue.GetComponent<DialogueBox>();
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
        // Removing before adding keeps a single subscription if Activate is called again, so one
        // press is not counted twice.
        dialogueBox.button.onClick.RemoveListener(ButtonPressed);
        dialogueBox.button.onClick.AddListener(ButtonPressed);

        // With no lines nothing is shown and Finish never runs, so the chain stops at this step.
        if (lines.Length != 0)
        {
            dialogueBox.Display();
            if (character.displayName != "" && character.displayName != null) dialogueBox.SetCharacterName(character.displayName);

            if (character.mugshot != null) dialogueBox.SetMugshot(character.mugshot);
            StartCoroutine(TypeTextLines());
        }
    }

    IEnumerator TypeText(string text)
    {

        dialogueBox.voice.Play();
        // E.g. "Hi!" shows as "H", "Hi", "Hi!" with a 0.05 s wait after each, about 0.15 s in all.
        for (int i = 0; i < text.Length; i++)
        {
            dialogueBox.SetText(text.Substring(0, i + 1));
            // A press during typing shows the whole line and is consumed, so it does not also skip
            // the wait before the next line.
            if (buttonPressed)
            {
                dialogueBox.SetText(text);
                buttonPressed = false;
                dialogueBox.voice.Stop();
                yield break;
            }
            yield return new WaitForSeconds(0.05f);
        }

        dialogueBox.voice.Stop();
    }

    IEnumerator TypeTextLines()
    {
        if (lines.Length == 0) yield break;

        for (int i = 0; i < lines.Length; i++)
        {
            yield return TypeText(lines[i]);
            // Every line but the last waits for a press, even one whose text repeats the last.
            if (i != lines.Length - 1) yield return new WaitUntil(() => buttonPressed == true);
            // Resets the press that ended the wait, so the next line's typing is not cut short at
            // its first character.
            buttonPressed = false;
        }
        yield return new WaitUntil(() => buttonPressed == true);
        Finish();

    }

    private void ButtonPressed()
    {
        buttonPressed = true;
    }

    private void Finish()
    {
        buttonPressed = false;
        StopAllCoroutines();
        dialogueBox.Hide();

        dialogueBox.button.onClick.RemoveListener(ButtonPressed);

        nextDialogueElement?.Activate();
    }
}
