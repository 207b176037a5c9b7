/*
 * Keeps a flat list of generated grid cells and finds one by its integer grid coordinates with a
 * linear scan, returning the first cell whose gridx and gridy match.
 */
using System.Collections.Generic;

namespace ProceduralWorldGenerator
{
    class GridCollection : List<GridData>
    {
        public GridData findGrid(int x, int y)
        {
            foreach (GridData grid in this)
            {
                if (grid.gridx == x && grid.gridy == y)
                    return grid;
            }
            // Null means no cell at (x, y); callers can check contains first, which scans the list
            // the same way.
            return null;
        }

        public bool contains(int x, int y)
        {
            foreach (GridData grid in this)
            {
                if (grid.gridx == x && grid.gridy == y)
                    return true;
            }
            return false;
        }
    }
}
