/*
 * Asset holding a speaker's display name and portrait, which dialogue elements pick from a
 * dropdown.
 */
using ScriptableObjectDropdown;
using UnityEngine;

[CreateAssetMenu(fileName = "New Dialogue Character", menuName = "ScriptableObjects/DialogueCharacter")]
public class DialogueCharacterScriptableObject : ScriptableObject
{
    public string displayName;
    public Sprite mugshot;
}
