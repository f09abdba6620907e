/*
 * Pieces of the rooms' triangulation: a vertex is a room's centre, a triangle joins three of them.
 */
using UnityEngine;

namespace Delaunay
{
    public class Vertex
    {
        public Vector3 position;
        public Room ownerRoom;

        public Vertex(Room room)
        {
            ownerRoom = room;
            position = room.transform.position;
        }
    }

    public class Triangle
    {
        public Vertex v1;
        public Vertex v2;
        public Vertex v3;

        public Triangle(Vertex v1, Vertex v2, Vertex v3)
        {
            this.v1 = v1;
            this.v2 = v2;
            this.v3 = v3;
        }
    }
}
