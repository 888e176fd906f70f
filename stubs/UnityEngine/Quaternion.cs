// Stands in for UnityEngine.Quaternion: stored only (the stand-in keeps Euler angles, no rotation maths).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public Vector3 eulerAngles
        {
            get { return new Vector3(x, y, z); }
        }

        public static Quaternion Euler(Vector3 euler)
        {
            // Unlike Unity, which builds a unit rotation, this stores the degrees themselves in x,
            // y and z.
            return new Quaternion(euler.x, euler.y, euler.z, 1f);
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion(x, y, z, 1f);
        }
    }
}
