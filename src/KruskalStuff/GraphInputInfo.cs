/*
 * One weighted edge for the Graph: the two rooms' indices and the distance between their centres.
 */
namespace KruskalStuff
{
    public class GraphInputInfo
    {
        public int room1;
        public int room2;
        public float distance;

        public GraphInputInfo(int room1, int room2, float distance)
        {
            this.room1 = room1;
            this.room2 = room2;
            this.distance = distance;
        }
    }
}
