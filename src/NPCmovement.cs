/*
 * Walks an NPC over a 2D NavMesh to a target point and sends the destination again every frame.
 * SetTarget can change that point. If an Animator is present, it sets the facing and moving
 * parameters from the position change since the last frame.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(Collider2D))]
public class NPCmovement : MonoBehaviour {
    private NavMeshAgent agent;
    private Animator animator;

    [SerializeField] private Vector3 target;
    [SerializeField] private bool initialTargetIsPlayer;
    private Vector3 lastPosition;

    private void Start() {
        agent = GetComponent<NavMeshAgent>();
        agent.updateRotation = false;
        agent.updateUpAxis = false;
        // When initialTargetIsPlayer is set, the Inspector target is discarded and the start
        // position is used, so the NPC stays put until SetTarget is called.
        if (initialTargetIsPlayer)
        {
            target = transform.position;
        }
        lastPosition = transform.position;
        animator = GetComponent<Animator>();
    }

    private void Update() {
        agent.SetDestination(target);

        if(animator == null) return;
        Vector3 velocity = (transform.position - lastPosition) / Time.deltaTime;

        if (velocity.x > 0.01) animator.SetFloat("facing", 1);
        if (velocity.x < -0.01) animator.SetFloat("facing", -1);
        if (velocity.magnitude > 0.01) animator.SetBool("moving", true);
        if (velocity.magnitude <= 0.01) animator.SetBool("moving", false);
        
        lastPosition = transform.position;
    }

    public void SetTarget(Vector3 target) {
        this.target = target;
    }
}
