// Stand-in for GTA.Math: the script hook's vector type.
using System.Globalization;

namespace GTA.Math
{
    /// <summary>
    /// Only the members the mod uses; the real Vector3 also has arithmetic operators.
    /// </summary>
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Zero => new Vector3(0, 0, 0);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", X, Y, Z);
    }
}
