/*
 * Tracks painted coverage on a square grid of colour indices, where 0 means unpainted. AddPatch
 * converts a world position to a grid cell and fills a block around it, overwriting earlier
 * colours. CalculatePercentages then tallies the grid into per-index percentages, which
 * GetPlayerPercentage reads. CalculatePercentages must run before GetPlayerPercentage, and
 * ClearPercentagesMap empties the grid but keeps the last percentages until the next calculation.
 */
using UnityEngine;

public class MatrixBuilder
{
    private int textureSize;
    private int planeSize;
    /// <summary>
    /// The grid is indexed as matrix[x][y], and each row array is textureSize long.
    /// </summary>
    private int[][] matrix;
    private float[] percentages;

    public MatrixBuilder(int size,int mapSize)
    {
        textureSize = size;
        matrix = new int[textureSize][];
        for (int i = 0; i < matrix.Length; i++)
        {
            matrix[i] = new int[textureSize];
        }

        // In AddPatch, world coordinates from -planeSize to planeSize map across the full grid.
        planeSize = mapSize*5;
    }

    public void AddPatch(Vector2 pos ,Vector2 size,int colorIndex)
    {      
        // Example: textureSize 512 with mapSize 10 gives planeSize 50, and pos.x 25 maps to 0.5 *
        // 256 + 256 = 384.
        Vector2 newPos = new Vector2(
            (pos.x / (planeSize)) * (textureSize/2) + (textureSize / 2),
            (pos.y / (planeSize)) * (textureSize/2) + (textureSize / 2));
        // If the centre cell fails this bounds check, the whole patch is skipped.
        if (newPos.x >=0 && newPos.x <1024 && newPos.y >= 0 && newPos.y < 1024)
        {
            // Each of the four passes below starts at this centre cell and moves into one
            // quadrant. Their while conditions stop at the grid edge, so a patch near a border is
            // clipped rather than wrapped.
            int horizontalIndex= (int)newPos.x;
            // Each pass covers size/2 + 1 columns and rows from the centre outward, so a size of
            // (4,4) or (5,5) fills a 5 by 5 block, with the centre row and column shared between
            // passes.
            int horizontalCounter= (int)size.x / 2;
            int verticalCounter, verticalIndex, verticalLimiter;

            //down left
            while (horizontalIndex >= 0)
            {
                verticalIndex = (int)newPos.y;
                verticalLimiter = (int)size.y / 2;
                while (verticalIndex >= 0)
                {
                    matrix[horizontalIndex][verticalIndex] = colorIndex;
                    verticalLimiter -= 1;
                    if (verticalLimiter < 0)
                    {
                        break;
                    }
                    verticalIndex -= 1;
                }
                horizontalCounter -= 1;
                if (horizontalCounter < 0)
                {
                    break;
                }
                horizontalIndex -= 1;
            }

            // up right
            horizontalCounter = (int)size.x / 2;
            verticalCounter = (int)size.y / 2;
            horizontalIndex = (int)newPos.x;
            while (horizontalIndex < textureSize)
            {
                verticalIndex = (int)newPos.y;
                while (verticalIndex < textureSize)
                {
                    matrix[horizontalIndex][verticalIndex] = colorIndex;
                    verticalCounter -= 1;
                    if (verticalCounter < 0)
                    {
                        break;
                    }
                    verticalIndex += 1;
                }
                // The row counter is reset for each column here; the first pass does the same by
                // re-creating verticalLimiter inside its loop.
                verticalCounter = (int)size.y / 2;
                horizontalCounter -= 1;
                if (horizontalCounter < 0)
                {
                    break;
                }
                horizontalIndex += 1;
            }
            // down right
            horizontalCounter = (int)size.x / 2;
            verticalCounter = (int)size.y / 2;
            horizontalIndex = (int)newPos.x;
            while (horizontalIndex < textureSize)
            {
                verticalIndex = (int)newPos.y;
                while (verticalIndex >= 0)
                {
                    matrix[horizontalIndex][verticalIndex] = colorIndex;
                    verticalCounter -= 1;
                    if (verticalCounter < 0)
                    {
                        break;
                    }
                    verticalIndex -= 1;
                }
                verticalCounter = (int)size.y / 2;
                horizontalCounter -= 1;
                if (horizontalCounter < 0)
                {
                    break;
                }
                horizontalIndex += 1;
            }
            // up left
            horizontalCounter = (int)size.x / 2;
            verticalCounter = (int)size.y / 2;
            horizontalIndex = (int)newPos.x;
            while (horizontalIndex >= 0)
            {
                verticalIndex = (int)newPos.y;
                while (verticalIndex < textureSize)
                {
                    matrix[horizontalIndex][verticalIndex] = colorIndex;
                    verticalCounter -= 1;
                    if (verticalCounter < 0)
                    {
                        break;
                    }
                    verticalIndex += 1;
                }
                verticalCounter = (int)size.y / 2;
                horizontalCounter -= 1;
                if (horizontalCounter < 0)
                {
                    break;
                }
                horizontalIndex -= 1;
            }
        }
    }

    public void CalculatePercentages(int step = 1 )
    {
        // There is one slot for each colour index from 1 to AICount+1, and a cell holding index v
        // is counted in slot v - 1.
        percentages = new float[GameManager.Instance.GameValues.AICount+1];
        int[] counts = new int[GameManager.Instance.GameValues.AICount + 1];
        for (int i = 0; i < counts.Length; i++)
        {
            counts[i] = 0;
        }
        // When step is above 1, only every step-th row and column is sampled, which trades
        // accuracy for speed.
        for (int i = 0; i < textureSize; i += step)
        {
            for (int j = 0; j < textureSize; j += step)
            {
                if (matrix[i][j] != 0)
                {
                    counts[matrix[i][j] - 1]++;
                }
            }
        }
        for (int i = 0; i < percentages.Length; i++)
        {
            // Example: textureSize 512 with step 4 gives 128 * 128 = 16384 samples, so 4096
            // sampled cells of one index come to 25 percent.
            percentages[i] = counts[i] / (((float)textureSize / (float)step) * ((float)textureSize / (float)step)) * 100;
            
        }
    }

    public float GetPlayerPercentage(int playerIndex)
    {
        // Slot playerIndex reports the coverage of colour index playerIndex + 1.
        return percentages[playerIndex];
    }

    public void ClearPercentagesMap()
    {
        // New arrays replace the old ones, so every cell goes back to 0.
        matrix= new int[textureSize][];
        for (int i = 0; i < matrix.Length; i++)
        {
            matrix[i] = new int[textureSize];
        }
    }
}
