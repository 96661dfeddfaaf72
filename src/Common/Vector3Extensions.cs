using UnityEngine;

namespace PELMEVEL.Common
{
    public static class Vector3Extensions
    {
        /// <summary>
        /// True when every axis differs by less than the fidelity's same axis; strictly, so a zero
        /// fidelity is never met.
        /// </summary>
        public static bool Equality(this Vector3 vector, Vector3 other, Vector3 fidelity)
        {
            Vector3 difference = (vector - other).Abs();

            return difference.x < fidelity.x && difference.y < fidelity.y && difference.z < fidelity.z;
        }

        public static Vector3 Abs(this Vector3 vector)
        {
            return new Vector3(System.Math.Abs(vector.x), System.Math.Abs(vector.y), System.Math.Abs(vector.z));
        }
    }
}
