using System.Linq;
using System.IO;
using SyntheticDataGenerator.Generators;

namespace SyntheticDataGenerator.Core
{
    /// <summary>
    /// Represents a hierarchical taxonomy for catgorization of items.
    /// Items are organized from general to specific, from 0 progressing to 
    /// more specific items.
    /// </summary>
    public class Taxonomy
    {
        #region properties

        /// <summary>
        /// Gets or sets the item count.
        /// </summary>
        /// <value>The item count.</value>
        public int ItemCount { get; set; }

        /// <summary>
        /// Gets or sets the root item count (items with no parent).
        /// </summary>
        /// <value>The root item count.</value>
        public int RootCount { get; set; }


        /// <summary>
        /// Gets or sets the depth ratio.
        /// </summary>
        /// <value>The depth ratio.</value>
        public double DepthRatio { get; set; }

        /// <summary>
        /// Gets or sets the structure of the taxonomy, with each item
        ///  pointing at its parent.
        /// </summary>
        /// <value>The structure.</value>
        public int[] Structure { get; set; }

        #endregion

        #region protected members

        /// <summary>
        /// Contains the starting points of children in the structure.
        /// </summary>
        protected int[] childStart;

        /// <summary>
        /// Contains the ending of child block in the structure tree.
        /// </summary>
        protected int[] childEnd;

        #endregion

        #region constructors

        /// <summary>
        /// Constructs a new instance of a taxonomy.
        /// </summary>
        /// <param name="itemCount">The number of items.</param>
        /// <param name="rootCount">The number of root items.</param>
        /// <param name="fanout">The average number of children of each non-leaf item.</param>
        /// <param name="depthRatio">The ratio of probability for a parent item to its child item.</param>
        public Taxonomy(int itemCount, int rootCount, double fanout, double depthRatio)
        {
            // Lays items out breadth first. The first RootCount items are roots, and the children
            // of each parent form one contiguous block after all earlier blocks.
            ItemCount = itemCount;
            RootCount = rootCount;
            DepthRatio = depthRatio;
            Structure = new int[ItemCount];
            childStart = new int[ItemCount];
            childEnd = new int[ItemCount];

            PoissonGenerator fanOutGenerator = new PoissonGenerator(fanout - 1);

            int i;
            
            // Parent -1 marks a root. The loop counter i continues below as the next item that
            // needs a parent.
            for (i = 0; i < RootCount; i++)
                Structure[i] = -1;

            int nextUnstarted = RootCount;

            int item = 0;

            // Parents are taken in index order, so every parent has a lower index than its
            // children. For example, with 2 roots and draws of 3 and 2, item 0 owns 2..4 and item
            // 1 owns 5..6.
            while( item < ItemCount && nextUnstarted < ItemCount)
            {
                childStart[item] = nextUnstarted;

                // Every parent reached here gets at least one child, with Fanout as the mean.
                nextUnstarted += fanOutGenerator.NextInt() + 1;

                // The last block is cut off at ItemCount.
                if (nextUnstarted > ItemCount)
                    nextUnstarted = ItemCount;

                childEnd[item] = nextUnstarted;

                for (; i < nextUnstarted; i++)
                    Structure[i] = item;

                item++;
            }
            
            // Items without a child block get -1 for both bounds, so their child count is 0.
            for (; item < ItemCount; item++)
                childStart[item] = childEnd[item] = -1;
        }
        #endregion

        #region methods

        /// <summary>
        /// Determines whether the specified item is root.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the specified item is root; otherwise, <c>false</c>.</returns>
        public bool IsRoot(int item)
        {
            return Structure[item] == -1;
        }

        /// <summary>
        /// Gets the number of children of an item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The number of children.</returns>
        public int GetChildCount(int item)
        {
            // The end bound is exclusive.
            return childEnd[item] - childStart[item];
        }

        /// <summary>
        /// Gets the nth child of item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="n">n</param>
        /// <returns>The child.</returns>
        public int GetChild(int item, int n)
        {
            return childStart[item] + n;
        }

        /// <summary>
        /// Gets the first child.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The first child.</returns>
        public int GetFirstChild(int item)
        {
            return childStart[item];
        }

        /// <summary>
        /// Gets the last child.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The last child.</returns>
        public int GetLastChild(int item)
        {
            return childEnd[item] - 1;
        }

        /// <summary>
        /// Writes this taxonomy to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(TextWriter writer)
        {
            for (int i = 0; i < ItemCount; i++)
            {
                // Roots are omitted. Each line is an item followed by its parent.
                if (Structure[i] >= 0)
                    writer.WriteLine("{0} {1}", i, Structure[i]);
            }
        }

        #endregion
    }
}
