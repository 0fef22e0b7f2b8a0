/*
 * Dialogue branch that compares the shared IntValue asset against a fixed number. It runs either
 * the if or the else UnityEvent, then activates the matching next element, so any change that
 * event makes to the asset is already in place downstream.
 */
using UnityEngine;
using UnityEngine.Events;

public class DialougeIfBlock : DialougeElement
{
    [SerializeField] private bool triggerNow;

    public UnityEvent ifAction;
    public UnityEvent elseAction;

    public IntValue value;
    private enum CompareType
    {
        Equal,
        NotEqual,
        GreaterThan,
        LessThan,
        GreaterThanOrEqual,
        LessThanOrEqual
    }

    [SerializeField] private CompareType compareType;
    [SerializeField] private int valueToCompare;

    [SerializeField] private DialougeElement nextIfTrue;
    [SerializeField] private DialougeElement nextIfFalse;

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
        // E.g. with GreaterThanOrEqual, valueToCompare 3 and a stored value of 3, Evaluate is
        // true, so ifAction runs and nextIfTrue follows.
        if (Evaluate())
        {
            ifAction.Invoke();
            nextIfTrue?.Activate();
        }
        else
        {
            elseAction.Invoke();
            nextIfFalse?.Activate();
        }
    }

    /// <summary>
    /// The stored value is always the left operand, so LessThan means the stored value is below
    /// valueToCompare.
    /// </summary>
    private bool Evaluate()
    {
        switch (compareType)
        {
            case CompareType.Equal:
                return value.value == valueToCompare;
            case CompareType.NotEqual:
                return value.value != valueToCompare;
            case CompareType.GreaterThan:
                return value.value > valueToCompare;
            case CompareType.LessThan:
                return value.value < valueToCompare;
            case CompareType.GreaterThanOrEqual:
                return value.value >= valueToCompare;
            case CompareType.LessThanOrEqual:
                return value.value <= valueToCompare;
            // Reached only for an enum number outside the six named cases, which then counts as
            // false.
            default:
                return false;
        }
    }

}
