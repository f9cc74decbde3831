// Stand-in for the A* Pathfinding Project: the AstarPath scanner with its graphs, a GridGraph,
// graph updates that set tags inside bounds, the AIPath follower, and the JsonFx JsonReader
// (handed on to System.Text.Json).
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
    public Transform target;

    public bool TargetReached { get; internal set; }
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

        public void UpdateSizeFromWidthDepth() { }

        internal override void Scan() { }
        internal override void Apply(GraphUpdateObject update) { }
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
