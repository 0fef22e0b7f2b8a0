using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires its event when the Player tagged object enters this trigger; with destroy set it fires
/// once.
/// </summary>
public class EventOnPlayerTrigger : MonoBehaviour
{
    public UnityEvent onPlayerTrigger;
    public bool destroy;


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
        if (other.gameObject.tag == "Player")
        {
            onPlayerTrigger.Invoke();
            // Removing the object makes the trigger one-shot.
            if (destroy) Destroy(gameObject);
        }

    }

}
