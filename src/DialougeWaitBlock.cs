/*
 * Dialogue step that waits waitTime seconds of scaled time in a coroutine, then activates the next
 * element.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DialougeWaitBlock : DialougeElement
{

    [SerializeField] private bool triggerNow;
    public float waitTime;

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
        // Each call starts its own timer, so two activations activate the next element twice.
        StartCoroutine(FinishAfterTime());
    }

    IEnumerator FinishAfterTime()
    {
        yield return new WaitForSeconds(waitTime);
        nextDialogueElement?.Activate();
    }
}
