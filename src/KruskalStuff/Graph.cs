/*
 * Minimum spanning tree by Kruskal's method: edges shortest first, kept when they join two rooms
 * not yet connected; mst gets vertexCount - 1 edges (u, v) for a connected graph.
 */
using System.Collections.Generic;
using System.Linq;

namespace KruskalStuff
{
    public class Edge
    {
        public int u;
        public int v;
        public float weight;

        public Edge(int u, int v, float weight)
        {
            this.u = u;
            this.v = v;
            this.weight = weight;
        }
    }

    public class Graph
    {
        public List<Edge> mst = new List<Edge>();

        private List<GraphInputInfo> edges;
        private int vertexCount;

        // Union-find over room indices, which need not start at 0 or be contiguous.
        private Dictionary<int, int> parent = new Dictionary<int, int>();

        public Graph(List<GraphInputInfo> edges, int vertexCount)
        {
            this.edges = edges;
            this.vertexCount = vertexCount;
        }

        public void MST_Kruskal()
        {
            mst.Clear();
            parent.Clear();

            // OrderBy is stable: equal edges keep their input order, so a run is repeatable.
            List<GraphInputInfo> sorted = edges.OrderBy(e => e.distance).ToList();

            foreach (GraphInputInfo edge in sorted)
            {
                if (mst.Count >= vertexCount - 1)
                    break;

                int rootA = Find(edge.room1);
                int rootB = Find(edge.room2);
                if (rootA == rootB)
                    continue;

                parent[rootA] = rootB;
                mst.Add(new Edge(edge.room1, edge.room2, edge.distance));
            }
        }

        private int Find(int vertex)
        {
            if (!parent.ContainsKey(vertex))
                parent[vertex] = vertex;

            int root = vertex;
            while (parent[root] != root)
                root = parent[root];

            // Path compression: point every vertex on the way straight at the root.
            while (parent[vertex] != root)
            {
                int next = parent[vertex];
                parent[vertex] = root;
                vertex = next;
            }

            return root;
        }
    }
}
