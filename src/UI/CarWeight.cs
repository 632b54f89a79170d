namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// A car of the gold car pool with its weight in the random draw.
    /// </summary>
    public class CarWeight
    {
        public int id;
        public int weight;
    }
}
