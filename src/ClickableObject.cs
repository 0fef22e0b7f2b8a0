/*
 * Lets a world sprite react to the mouse: it tints light green on hover and fires onClickEvent on
 * click. Both happen only when the pointer is not over UI and, if minDistance is non-zero, the
 * object tagged Player is within that distance.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ClickableObject : MonoBehaviour
{
    private Color highlightColor;
    private Color normalColor;

    private SpriteRenderer spriteRenderer;
    public float minDistance;
    public UnityEvent onClickEvent;

    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        highlightColor = new Color(0.5f, 1, 0.5f, 1);
        normalColor = spriteRenderer.color;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnMouseEnter()
    {
        if (EventSystem.current.IsPointerOverGameObject()) return;
        // A minDistance of 0 turns the range check off; e.g. with 3, a player 4 units away gets no
        // highlight and no click.
        if (minDistance != 0 && Vector3.Distance(transform.position, player.transform.position) > minDistance) return;
        spriteRenderer.color = highlightColor;
    }

    private void OnMouseExit()
    {
        spriteRenderer.color = normalColor;
    }


    void OnMouseDown()
    {
        if (EventSystem.current.IsPointerOverGameObject()) return;
        if (minDistance != 0 && Vector3.Distance(transform.position, player.transform.position) > minDistance) return;
        onClickEvent.Invoke();
    }
}
