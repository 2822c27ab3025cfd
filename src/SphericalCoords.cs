using UnityEngine;

public class SphericalCoords
{
    public float r;
    public float az;
    public float po;

    /// <summary>
    /// Constructors are private, so only code inside this class can create instances.
    /// </summary>
    private SphericalCoords()
    {
        r = 0;
        az = 0;
        po = 0;
    }

    private SphericalCoords(Vector3 rhs)
    {
        r = rhs.x;
        az = rhs.y;
        po = rhs.z;
    }

    private SphericalCoords(float x, float y, float z)
    {
        r = x;
        az = y;
        po = z;
    }

    public Vector3 toCartesian()
    {
        Vector3 lhs;

        float cosAzim = Mathf.Cos(az);
        float sinAzim = Mathf.Sin(az);
        float cosPolar = Mathf.Cos(po);
        float sinPolar = Mathf.Sin(po);

        lhs.x = r * cosAzim * sinPolar;
        lhs.y = r * sinAzim * sinPolar;
        lhs.z = r * cosPolar;

        return lhs;
    }

    public void toSpherical(Vector3 cartCoords)
    {
        float xx = cartCoords.x * cartCoords.x;
        float yy = cartCoords.y * cartCoords.y;
        float zz = cartCoords.z * cartCoords.z;

        this.r = Mathf.Sqrt(xx + yy + zz);
        // az comes from Atan2(y, x), so it lies within -π..π in the point's own quadrant.
        this.az = Mathf.Atan2(cartCoords.y, cartCoords.x);
        // po comes from Atan2 too, so the zero vector gives 0 rather than 0 / 0.
        this.po = Mathf.Atan2(Mathf.Sqrt(xx + yy), cartCoords.z);
    }
}
