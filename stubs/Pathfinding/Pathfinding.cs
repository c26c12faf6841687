// Stand-in for the A* Pathfinding Project: AstarPath (in the global namespace, as in the plug-in)
// scans a grid graph of 0.5-unit cells over the level's static colliders; Pathfinding.Seeker runs
// A* (8 neighbours) on it and Pathfinding.AIPath moves its object along the found path.
using System.Collections.Generic;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;
    const float Cell = 0.5f, Margin = 1f, AgentHeight = 2f;
    float m_X0, m_Z0;
    int m_W, m_H;
    bool[] m_Blocked = new bool[0];

    void Awake()
    {
        active = this;
        Scan();
    }
    void OnDestroy() { if (active == this) active = null; }

    // Static colliders (active, not triggers, no Rigidbody on them or a parent) rising above the
    // graph's floor (this object's height) block every cell their XZ bounds cover.
    public void Scan()
    {
        var solid = new List<Bounds>();
        bool any = false;
        Bounds all = new Bounds();
        float floor = transform.position.y;
        foreach (Collider c in FindObjectsOfType<Collider>())
        {
            if (c.isTrigger || c.GetComponentInParent<Rigidbody>() != null) continue;
            Bounds b = c.bounds;
            if (!any) all = b;
            else all.Encapsulate(b);
            any = true;
            if (b.max.y > floor + 0.05f && b.min.y < floor + AgentHeight) solid.Add(b);
        }
        m_X0 = all.min.x - Margin;
        m_Z0 = all.min.z - Margin;
        m_W = Mathf.CeilToInt((all.size.x + 2 * Margin) / Cell);
        m_H = Mathf.CeilToInt((all.size.z + 2 * Margin) / Cell);
        m_Blocked = new bool[m_W * m_H];
        foreach (Bounds b in solid)
            for (int x = Mathf.Max(0, Mathf.FloorToInt((b.min.x - m_X0) / Cell + 1e-3f)); x < m_W && x * Cell + m_X0 < b.max.x - 1e-3f; x++)
                for (int z = Mathf.Max(0, Mathf.FloorToInt((b.min.z - m_Z0) / Cell + 1e-3f)); z < m_H && z * Cell + m_Z0 < b.max.z - 1e-3f; z++)
                    m_Blocked[z * m_W + x] = true;
    }

    int CellOf(Vector3 p)
    {
        int x = Mathf.Clamp(Mathf.FloorToInt((p.x - m_X0) / Cell), 0, m_W - 1);
        int z = Mathf.Clamp(Mathf.FloorToInt((p.z - m_Z0) / Cell), 0, m_H - 1);
        return z * m_W + x;
    }
    Vector3 Centre(int i, float y) { return new Vector3(m_X0 + (i % m_W + 0.5f) * Cell, y, m_Z0 + (i / m_W + 0.5f) * Cell); }

    // The walkable cell nearest to a cell, searching outwards ring by ring; -1 if none.
    int Nearest(int i)
    {
        if (!m_Blocked[i]) return i;
        int cx = i % m_W, cz = i / m_W;
        for (int r = 1; r < m_W + m_H; r++)
            for (int dz = -r; dz <= r; dz++)
                for (int dx = -r; dx <= r; dx += (dz == -r || dz == r) ? 1 : 2 * r)
                {
                    int x = cx + dx, z = cz + dz;
                    if (x >= 0 && z >= 0 && x < m_W && z < m_H && !m_Blocked[z * m_W + x]) return z * m_W + x;
                }
        return -1;
    }

    // The walkable cells next to a cell (8 neighbours, no cutting past a blocked corner).
    IEnumerable<int> Neighbours(int cur)
    {
        int cx = cur % m_W, cz = cur / m_W;
        for (int dx = -1; dx <= 1; dx++)
            for (int dz = -1; dz <= 1; dz++)
            {
                int x = cx + dx, z = cz + dz;
                if ((dx == 0 && dz == 0) || x < 0 || z < 0 || x >= m_W || z >= m_H || m_Blocked[z * m_W + x]) continue;
                if (dx != 0 && dz != 0 && (m_Blocked[cz * m_W + x] || m_Blocked[z * m_W + cx])) continue;
                yield return z * m_W + x;
            }
    }

    // As the plug-in's default end-node constraint: the walkable cell nearest the end point among
    // those reachable from the start.
    int NearestReachable(int start, Vector3 to)
    {
        var seen = new HashSet<int> { start };
        var queue = new Queue<int>();
        queue.Enqueue(start);
        int best = start;
        to.y = 0;
        while (queue.Count > 0)
        {
            int cur = queue.Dequeue();
            if ((Centre(cur, 0) - to).sqrMagnitude < (Centre(best, 0) - to).sqrMagnitude) best = cur;
            foreach (int n in Neighbours(cur)) if (seen.Add(n)) queue.Enqueue(n);
        }
        return best;
    }

    // A* over the grid; the waypoints run from the start to the end point (moved into the nearest
    // cell reachable from the start when it lies elsewhere), or null when there is no walkable cell.
    internal List<Vector3> FindPath(Vector3 from, Vector3 to)
    {
        if (m_W * m_H == 0) return null;
        int start = Nearest(CellOf(from));
        if (start < 0) return null;
        int goal = NearestReachable(start, to);
        var cost = new Dictionary<int, float> { [start] = 0 };
        var came = new Dictionary<int, int>();
        var open = new PriorityQueue<int, float>();
        var closed = new HashSet<int>();
        open.Enqueue(start, 0);
        int gx = goal % m_W, gz = goal / m_W;
        while (open.Count > 0)
        {
            int cur = open.Dequeue();
            if (!closed.Add(cur)) continue;
            if (cur == goal) break;
            foreach (int n in Neighbours(cur))
            {
                if (closed.Contains(n)) continue;
                int x = n % m_W, z = n / m_W;
                float g = cost[cur] + (x != cur % m_W && z != cur / m_W ? 1.41421356f : 1f);
                if (cost.TryGetValue(n, out float old) && old <= g) continue;
                cost[n] = g;
                came[n] = cur;
                int ax = Mathf.Abs(x - gx), az = Mathf.Abs(z - gz);
                open.Enqueue(n, g + Mathf.Max(ax, az) + 0.41421356f * Mathf.Min(ax, az));
            }
        }
        if (!closed.Contains(goal)) return null;
        var cells = new List<int> { goal };
        while (cells[0] != start) cells.Insert(0, came[cells[0]]);
        var path = new List<Vector3> { from };
        for (int k = 1; k < cells.Count - 1; k++)
        {
            int a = cells[k - 1], b = cells[k], c = cells[k + 1];
            if (b - a != c - b) path.Add(Centre(b, from.y));
        }
        Vector3 g0 = Centre(goal, to.y), h = Vector3.one * (Cell / 2);
        path.Add(Vector3.Max(g0 - h, Vector3.Min(g0 + h, to)));
        return path;
    }
}

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        // Finds a path at once and hands it to the AIPath on this object; a failed search leaves it as it was.
        public void StartPath(Vector3 start, Vector3 end)
        {
            if (AstarPath.active == null)
            {
                Debug.LogError("There is no AstarPath object in the scene or it has not been initialized yet.");
                return;
            }
            List<Vector3> path = AstarPath.active.FindPath(start, end);
            AIPath ai = GetComponent<AIPath>();
            if (path != null && ai != null) ai.SetPath(path);
        }
    }

    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 5;
        float rotationSpeed = 360;
        public bool canMove = true;
        public Vector3 velocity { get; private set; }
        List<Vector3> m_Path;
        int m_Next;
        Vector3 m_Last;

        internal void SetPath(List<Vector3> path)
        {
            m_Path = path;
            m_Next = 1;
        }

        // velocity is the actual one: the net movement since the last update, collisions included.
        void Update()
        {
            Vector3 pos = transform.position;
            if (canMove && m_Path != null && m_Next < m_Path.Count && Time.deltaTime > 0) Move(ref pos);
            velocity = Time.deltaTime > 0 ? (pos - m_Last) / Time.deltaTime : Vector3.zero;
            m_Last = pos;
        }

        void Move(ref Vector3 pos)
        {
            Vector3 was = pos;
            float step = maxSpeed * Time.deltaTime;
            while (step > 0 && m_Next < m_Path.Count)
            {
                Vector3 wp = m_Path[m_Next];
                wp.y = pos.y;
                float d = Vector3.Distance(pos, wp);
                if (d <= step)
                {
                    pos = wp;
                    step -= d;
                    m_Next++;
                }
                else
                {
                    pos += (wp - pos) * (step / d);
                    step = 0;
                }
            }
            transform.position = pos;
            Vector3 moved = pos - was;
            moved.y = 0;
            if (moved.sqrMagnitude < 1e-8f) return;
            Quaternion look = Quaternion.LookRotation(moved), rot = transform.rotation;
            float angle = Quaternion.Angle(rot, look), max = rotationSpeed * Time.deltaTime;
            transform.rotation = angle <= max ? look : Quaternion.Slerp(rot, look, max / angle);
        }
    }
}
