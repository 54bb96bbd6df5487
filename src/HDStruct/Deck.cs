namespace HDStruct
{
    public class Deck
    {
        /// <summary>
        /// Five slots in each array, and every slot starts at -1.
        /// </summary>
        public int[] HeroIndexs = new int[] { -1, -1, -1, -1, -1 };
        public int[] ItemIndexs = new int[] { -1, -1, -1, -1, -1 };
    }
}
