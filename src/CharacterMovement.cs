/*
 * Walks the player over a 2D NavMesh toward the last left-clicked world point. It sets the
 * Animator's facing and moving parameters from how far the player moved since the previous frame.
 * Start places the player at the spawn position stored in the shared PlayerData asset.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

public class CharacterMovement : MonoBehaviour {

    private NavMeshAgent agent;
    private Animator animator;

    private Vector3 target;
    private Vector3 lastPosition;
    private Rigidbody2D characterRigidBody;

    [SerializeField] private PlayerData playerData;
    [SerializeField] private Collider2D moveCollider;

    /// <summary>
    /// Holds whether the pointer was over UI at the end of the previous frame; a click is ignored
    /// while it holds, so pressing UI does not move the player.
    /// </summary>
    private bool wasOcclued;

    private void Start()
    {
        Debug.Log ("Start!  " + playerData.spawnPosition + "   " + gameObject.scene.name);
        transform.localPosition = playerData.spawnPosition;

        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;
        agent.updateUpAxis = false;
        target = transform.position;
        lastPosition = transform.position;
        characterRigidBody = gameObject.GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        // E.g. 0.02 units moved in a 0.016 s frame gives 1.25, which is above 0.01, so moving is
        // set.
        Vector3 velocity = (transform.position - lastPosition) / Time.deltaTime;

        if (Input.GetMouseButtonDown(0) && !wasOcclued)
        {
            target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            target.z = transform.position.z;
        }

        agent.SetDestination(target);

        if (velocity.x > 0.01) animator.SetFloat("facing", 1);
        if (velocity.x < -0.01) animator.SetFloat("facing", -1);
        if (velocity.magnitude > 0.01) animator.SetBool("moving", true);
        if (velocity.magnitude <= 0.01) animator.SetBool("moving", false);

        lastPosition = transform.position;

        wasOcclued = EventSystem.current.IsPointerOverGameObject();
    }
}
