/**
 * @brief Obdelznikova oblast.
 */
public class Area : UnityEngine.MonoBehaviour
{
    //smery velikosti oblasti
    public UnityEngine.Vector3 axisU = new UnityEngine.Vector3(1, 0, 0);
    /// <summary>
    /// The axes give the rectangle's directions in local space; they are not normalised, so an axis
    /// of length 2 doubles the area's extent along it.
    /// </summary>
    public UnityEngine.Vector3 axisV = new UnityEngine.Vector3(0, 1, 0);

    //velikost oblasti
    public float sizeU = 1;
    public float sizeV = 1;

    /// <summary>
    /// Local-space offset of the rectangle's middle, added before the transform is applied.
    /// </summary>
    public UnityEngine.Vector3 center = UnityEngine.Vector3.zero;

    /**
     * @brief Funkce vrati nahodny vektor z oblasti.
     * @return vektor
     */
    public UnityEngine.Vector3 GetRandomPositionFromArea()
    {
        // Samples around zero so the point lies within half a size on each side of center; with
        // sizeU = 4 and axisU = (1,0,0), u falls between -2 and 2 local units.
        float u = UnityEngine.Random.Range(-sizeU / 2, sizeU / 2);
        float v = UnityEngine.Random.Range(-sizeV / 2, sizeV / 2);

        return this.GetPointOfSize(u, v);
    }

    /**
     * @brief Funkce vrati vektor z oblasti.
     * @param u velikost na vertikalnim smeru
     * @param v velikost na horizontalnim smeru
     * @return vektor
     */
    private UnityEngine.Vector3 GetPointOfSize(float u, float v)
    {
        UnityEngine.Vector3 au = this.axisU * u;
        UnityEngine.Vector3 av = this.axisV * v;

        UnityEngine.Vector3 result = au + av;
        result += this.center;

        // Converts the local point to world space, so the object's position, rotation and scale
        // move and stretch the area.
        return transform.TransformPoint(result);
    }

    #region vykresleni
    // Pouze pro editor
    private void OnDrawGizmos()
    {
        UnityEngine.Gizmos.color = UnityEngine.Color.green;

        // The corners use the same mapping as GetRandomPositionFromArea, so the drawn outline
        // matches where random points can land.
        UnityEngine.Vector3 top_left = this.GetPointOfSize(-sizeU / 2, sizeV / 2);
        UnityEngine.Vector3 top_right = this.GetPointOfSize(sizeU / 2, sizeV / 2);

        UnityEngine.Vector3 bottom_left = this.GetPointOfSize(-sizeU / 2, -sizeV / 2);
        UnityEngine.Vector3 bottom_right = this.GetPointOfSize(sizeU / 2, -sizeV / 2);

        UnityEngine.Gizmos.DrawLine(top_left, top_right);
        UnityEngine.Gizmos.DrawLine(bottom_left, bottom_right);

        UnityEngine.Gizmos.DrawLine(top_left, bottom_left);
        UnityEngine.Gizmos.DrawLine(top_right, bottom_right);

        UnityEngine.Gizmos.DrawIcon(this.transform.position, "areaIcon.png");
    }
    #endregion


    /// <summary>
    /// Midpoint of the edge at -sizeU/2; the three getters below give the other edge midpoints, all
    /// in world space.
    /// </summary>
    public UnityEngine.Vector3 GetLeftPoint()
    {
        return this.GetPointOfSize(-sizeU / 2, 0);
    }

    public UnityEngine.Vector3 GetRightPoint()
    {
        return this.GetPointOfSize(sizeU / 2, 0);
    }

    public UnityEngine.Vector3 GetTopPoint()
    {
        return this.GetPointOfSize(0, sizeV / 2);
    }

    public UnityEngine.Vector3 GetBottomPoint()
    {
        return this.GetPointOfSize(0, -sizeV / 2);
    }
}
