/*
 * Base for dialogue steps; each step starts the next one by calling Activate on it.
 */
using UnityEngine;

public abstract class DialougeElement : MonoBehaviour
{
    abstract public void Activate();
}
