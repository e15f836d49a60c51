/*
 * Draws an editor-only preview grid of (configuration + 1) by (configuration + 1) unit cubes on
 * the XZ plane. The grid is offset from this object's x and z but always sits at world height 0.
 * OnDrawGizmos runs three tests on each cell in priority order, so a cell that matches an earlier
 * test never gets a later color. Cells that match no test keep only their black wire outline, and
 * a yellow sphere two units above the object marks its position.
 */
using UnityEngine;

public class RotationCollidersConfigurationGenerator : MonoBehaviour
{
    public int configuration = 1;
    public float configWidth = 1f;

    void OnDrawGizmos()
    {
        for (int i = 0; i < configuration + 1; i++)
        {
            for (int j = 0; j < configuration + 1; j++)
            {
                if (CheckIfIsThis(i, j) == true)
                {
                    Gizmos.color = Color.black;
                    Gizmos.DrawCube(new Vector3(this.transform.position.x + i, 0, this.transform.position.z + j), Vector3.one);
                }
                else if (CheckIfIsInConfigurationSoft(i, j) == true)
                {
                    Gizmos.color = Color.cyan;
                    Gizmos.DrawCube(new Vector3(this.transform.position.x + i, 0, this.transform.position.z + j), Vector3.one);
                }
                else if (CheckIfIsInConfiguration(i, j) == true)
                {
                    Gizmos.color = Color.green;
                    Gizmos.DrawCube(new Vector3(this.transform.position.x + i, 0, this.transform.position.z + j), Vector3.one);
                }

                Gizmos.color = Color.black;
                Gizmos.DrawWireCube(new Vector3(this.transform.position.x + i, 0, this.transform.position.z + j), Vector3.one);
            }
        }

        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(this.transform.position + Vector3.up * 2f, 0.3f);
    }

    /// <summary>
    /// True only for the cell at the far end of the x axis, (configuration, 0).
    /// </summary>
    bool CheckIfIsThis(int x,int z)
    {
        if (x == configuration && z == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Marks the two cells one short of the axis ends; with configuration 3 these are (2, 0) and
    /// (0, 2).
    /// </summary>
    bool CheckIfIsInConfigurationSoft(int x, int z)
    {
        if (x == configuration - 1 && z == 0)
        {
            return true;
        }

        if (x == 0 && z == configuration - 1)
        {
            return true;
        }

        return false;
    }

    bool CheckIfIsInConfiguration(float x, float z)
    {
        // With configuration 3 and configWidth 1 the band runs from 2 to 4, so the squared
        // distance must be 4 to 16: (2, 2) gives 8 and is inside, while (1, 1) gives 2 and is
        // outside.
        if (Mathf.Pow(x, 2f) + Mathf.Pow(z, 2f) >= Mathf.Pow(configuration - configWidth, 2f) && 
            Mathf.Pow(x, 2f) + Mathf.Pow(z, 2f) <= Mathf.Pow(configuration + configWidth, 2f))
        {
            //x^2+z^2 >= r^2 && x^2+z^2 <= R^2
            return true;
        }

        return false;
    }
}
