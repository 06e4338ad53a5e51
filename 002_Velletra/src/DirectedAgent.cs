/*
 * Sends this object's NavMeshAgent to a given world point and clears any stop so the agent resumes
 * moving.
 */
using UnityEngine;
using UnityEngine.AI;

public class DirectedAgent : MonoBehaviour
{
    private NavMeshAgent agent;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    // ReSharper disable Unity.PerformanceAnalysis
    public void MoveToLocation(Vector3 targetPoint)
    {
        agent.destination = targetPoint;
        agent.isStopped = false;
    }
}
