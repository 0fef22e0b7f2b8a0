/*
 * Asset carrying the player's spawn position between scenes; the hide flag keeps it loaded, so the
 * value persists.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New PlayerData", menuName = "ScriptableObjects/PlayerData")]
public class PlayerData : ScriptableObject
{
    private void OnEnable(){
        hideFlags = HideFlags.DontUnloadUnusedAsset;
    }
    public Vector3 spawnPosition;
    public void setPlayerData(PlayerData playerData){
        spawnPosition = playerData.spawnPosition;
    }
}
