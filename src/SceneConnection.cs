using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Exit trigger that stores where the player should appear, then loads the next scene.
/// </summary>
public class SceneConnection : MonoBehaviour
{
    public Vector3 spawnPosition;
    public PlayerData playerData;
    public string nextScene;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log(other, this.gameObject);
        if (other.gameObject.tag == "Player")
        {
            // Must be written before loading, since the player's Start in the new scene reads it.
            playerData.spawnPosition = spawnPosition;
            SceneManager.LoadScene(nextScene);
        }
    }
}
