using Pathfinding;

using UnityEngine;

public class AstarTest : MonoBehaviour
{
    public Seeker seeker;

    public Transform target;
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void StartPathToTarget()
    {
        seeker.StartPath(this.seeker.transform.position, target.position);
    }
}
