/*
 * Sets the NavMeshAgent's destination to target's current position every frame, so it follows a
 * moving target.
 */
using UnityEngine;
using UnityEngine.AI;

public class SimpleAgent : MonoBehaviour 
{
    public Transform target = null;

    NavMeshAgent agent;

    void Start()
    {
        this.agent = GetComponent<NavMeshAgent>();
    }

	void Update () 
	{
        this.agent.SetDestination ( target.position );
	}
}
