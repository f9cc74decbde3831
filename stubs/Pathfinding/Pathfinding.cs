// Stand-in for the A* Pathfinding Project: AstarPath with its graphs; a GridGraph of width x
// depth nodes of nodeSize around its center, whose Scan marks a node walkable where there is
// ground (a collider on the NavMesh layer) and no obstacle (a solid collider on the Default
// layer); graph updates that set the tags of the nodes inside bounds; the AIPath follower,
// which walks a shortest path over walkable nodes whose tag is not 2 at its speed, turning at its
// turningSpeed; and the JsonFx JsonReader (handed on to System.Text.Json).
using System.Collections.Generic;
using System.Text.Json;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public NavGraph[] graphs = { new GridGraph() };

    void Awake() => active = this;

    public void Scan()
    {
        foreach (NavGraph g in graphs) g.Scan();
    }

    public void UpdateGraphs(GraphUpdateObject update)
    {
        foreach (NavGraph g in graphs) g.Apply(update);
    }
}

public class AIPath : MonoBehaviour
{
    public float speed = 3f;
    public float turningSpeed = 5f;
    public float endReachedDistance = 1f;
    public float repathRate = 0.5f;
    public Transform target;

    readonly List<Vector3> m_Path = new List<Vector3>();
    float m_Repath;

    public bool TargetReached { get; private set; }

    void Update()
    {
        if (target == null || AstarPath.active == null || !(AstarPath.active.graphs[0] is GridGraph graph)) return;
        m_Repath -= Time.deltaTime;
        if (m_Repath <= 0f)
        {
            m_Repath = repathRate;
            m_Path.Clear();
            m_Path.AddRange(graph.FindPath(transform.position, target.position));
            // Already on the way from the first node to the next: go on to the next.
            if (m_Path.Count > 1 && Vector3.Dot(transform.position - m_Path[0], m_Path[1] - m_Path[0]) > 0) m_Path.RemoveAt(0);
        }

        Vector3 pos = transform.position;
        if (m_Path.Count > 0)
        {
            Vector3 next = new Vector3(m_Path[0].x, pos.y, m_Path[0].z);
            Vector3 to = next - pos;
            float step = speed * Time.deltaTime;
            if (to.magnitude <= step)
            {
                transform.position = next;
                m_Path.RemoveAt(0);
            }
            else
            {
                transform.position = pos + to / to.magnitude * step;
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(to), turningSpeed * Time.deltaTime);
            }
        }
        Vector3 left = target.position - transform.position;
        left.y = 0;
        TargetReached = left.magnitude <= endReachedDistance;
    }
}

namespace Pathfinding
{
    public abstract class NavGraph
    {
        internal abstract void Scan();
        internal abstract void Apply(GraphUpdateObject update);
    }

    public class GridGraph : NavGraph
    {
        public int width = 10;
        public int depth = 10;
        public float nodeSize = 1f;
        public Vector3 center;

        bool[] m_Walkable = new bool[0];
        int[] m_Tags = new int[0];

        public void UpdateSizeFromWidthDepth()
        {
            m_Walkable = new bool[width * depth];
            m_Tags = new int[width * depth];
        }

        public Vector3 NodePosition(int x, int z) =>
            center + new Vector3((x - (width - 1) * 0.5f) * nodeSize, 0, (z - (depth - 1) * 0.5f) * nodeSize);

        public bool Walkable(int x, int z) => m_Walkable[x * depth + z];
        public int Tag(int x, int z) => m_Tags[x * depth + z];

        (int, int) Nearest(Vector3 p)
        {
            int x = Mathf.RoundToInt((p.x - center.x) / nodeSize + (width - 1) * 0.5f);
            int z = Mathf.RoundToInt((p.z - center.z) / nodeSize + (depth - 1) * 0.5f);
            return (System.Math.Clamp(x, 0, width - 1), System.Math.Clamp(z, 0, depth - 1));
        }

        internal override void Scan()
        {
            UpdateSizeFromWidthDepth();
            int ground = 1 << LayerMask.NameToLayer("NavMesh"), defaultLayer = LayerMask.NameToLayer("Default");
            List<Collider> obstacles = new List<Collider>();
            foreach (Collider c in Physics.Colliders())
                if (!c.isTrigger && c.gameObject.layer == defaultLayer) obstacles.Add(c);
            Vector3 half = new Vector3(nodeSize * 0.4f, 1f, nodeSize * 0.4f);
            for (int x = 0; x < width; x++)
                for (int z = 0; z < depth; z++)
                {
                    Vector3 p = NodePosition(x, z);
                    bool hasGround = Physics.Raycast(p + Vector3.up * 2f, -Vector3.up, out RaycastHit floor, 4f, ground);
                    m_Walkable[x * depth + z] = hasGround && !obstacles.Exists(c => Physics.Overlaps(c, p + Vector3.up, half));
                }
        }

        internal override void Apply(GraphUpdateObject update)
        {
            if (!update.modifyTag) return;
            for (int x = 0; x < width; x++)
                for (int z = 0; z < depth; z++)
                {
                    Vector3 p = NodePosition(x, z);
                    Vector3 min = update.bounds.min, max = update.bounds.max;
                    if (p.x >= min.x && p.x <= max.x && p.z >= min.z && p.z <= max.z) m_Tags[x * depth + z] = update.setTag;
                }
        }

        /// <summary>The node centres from the start's node (included) to the target's, over
        /// walkable nodes not tagged 2 (the start may be either); toward the nearest reachable
        /// node when the target's can't be reached.</summary>
        internal List<Vector3> FindPath(Vector3 start, Vector3 goal)
        {
            List<Vector3> path = new List<Vector3>();
            if (m_Walkable.Length != width * depth) return path;
            (int sx, int sz) = Nearest(start);
            (int gx, int gz) = Nearest(goal);
            Dictionary<(int, int), (int, int)> from = new Dictionary<(int, int), (int, int)> { [(sx, sz)] = (sx, sz) };
            Queue<(int, int)> open = new Queue<(int, int)>();
            open.Enqueue((sx, sz));
            (int, int) best = (sx, sz);
            while (open.Count > 0)
            {
                (int x, int z) = open.Dequeue();
                if (System.Math.Abs(x - gx) + System.Math.Abs(z - gz) < System.Math.Abs(best.Item1 - gx) + System.Math.Abs(best.Item2 - gz)) best = (x, z);
                if (x == gx && z == gz) break;
                foreach ((int nx, int nz) in new[] { (x + 1, z), (x - 1, z), (x, z + 1), (x, z - 1) })
                {
                    if (nx < 0 || nz < 0 || nx >= width || nz >= depth || from.ContainsKey((nx, nz))) continue;
                    if (!Walkable(nx, nz) || Tag(nx, nz) == 2) continue;
                    from[(nx, nz)] = (x, z);
                    open.Enqueue((nx, nz));
                }
            }
            for ((int, int) n = best; n != (sx, sz); n = from[n]) path.Insert(0, NodePosition(n.Item1, n.Item2));
            path.Insert(0, NodePosition(sx, sz));
            return path;
        }
    }

    public class GraphUpdateObject
    {
        public Bounds bounds;
        public bool modifyTag;
        public int setTag;
        public bool updatePhysics = true;

        public GraphUpdateObject(Bounds b) { bounds = b; }
    }
}

namespace Pathfinding.Serialization.JsonFx
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value) => JsonSerializer.Deserialize<T>(value);
    }
}
