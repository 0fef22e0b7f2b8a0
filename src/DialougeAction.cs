/*
 * Dialogue step with no UI that fires its UnityEvent and then activates the next element at once;
 * ticking triggerNow in the Inspector runs it once from Update.
 */
using UnityEngine;
using UnityEngine.Events;

public class DialougeAction : DialougeElement
{
    [SerializeField] private bool triggerNow;
    public UnityEvent onActivateAction;

    private DialogueBox dialogueBox;

    [SerializeField] private DialougeElement nextDialogueElement;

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
        onActivateAction.Invoke();
        nextDialogueElement?.Activate();
    }

}
