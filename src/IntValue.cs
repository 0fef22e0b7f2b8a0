/*
 * Shared integer asset; the hide flag stops Unity from unloading it while unused, so a runtime
 * value is kept across scene changes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Int Value", menuName = "ScriptableObjects/Primitive/IntValue")]
public class IntValue : ScriptableObject
{
    private void OnEnable() {
        hideFlags = HideFlags.DontUnloadUnusedAsset;
    }
    public int value;
    public void SetValue(int value){
        this.value = value;
    }
    public void SetValue(IntValue value) {
        this.value = value.value;
    }
}
