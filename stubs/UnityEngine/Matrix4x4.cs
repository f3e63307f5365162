// Stand-in for Unity 4's UnityEngine API (not the engine): Matrix4x4.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Matrix4x4
    {
        private float[] m;

        private Matrix4x4(float[] values)
        {
            m = values;
        }

        public float this[int row, int column]
        {
            get { return this[row + column * 4]; }
            set { this[row + column * 4] = value; }
        }

        public float this[int index]
        {
            // While the array is still null, as in a default matrix, any index reads 0 here, even
            // one outside 0 to 15. Unity throws IndexOutOfRangeException for such an index.
            get { return m == null ? 0f : m[index]; }
            set
            {
                m = m == null ? new float[16] : (float[])m.Clone();
                m[index] = value;
            }
        }

        public float m32 { get { return this[3, 2]; } set { this[3, 2] = value; } }

        public static Matrix4x4 zero { get { return new Matrix4x4(new float[16]); } }

        public static Matrix4x4 identity
        {
            get
            {
                float[] a = new float[16];
                a[0] = a[5] = a[10] = a[15] = 1f;
                return new Matrix4x4(a);
            }
        }

        public Vector4 GetRow(int i) { return new Vector4(this[i, 0], this[i, 1], this[i, 2], this[i, 3]); }

        public void SetColumn(int i, Vector4 v)
        {
            this[0, i] = v.x;
            this[1, i] = v.y;
            this[2, i] = v.z;
            this[3, i] = v.w;
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Matrix4x4 r = zero;
            r.SetColumn(0, q * Vector3.right * s.x);
            r.SetColumn(1, q * Vector3.up * s.y);
            r.SetColumn(2, q * Vector3.forward * s.z);
            r.SetColumn(3, new Vector4(pos.x, pos.y, pos.z, 1f));
            return r;
        }

        public Matrix4x4 inverse
        {
            get
            {
                double[,] a = new double[4, 8];
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        a[i, j] = this[i, j];
                    }
                    a[i, i + 4] = 1.0;
                }
                for (int c = 0; c < 4; c++)
                {
                    int p = c;
                    for (int i = c + 1; i < 4; i++)
                    {
                        if (Math.Abs(a[i, c]) > Math.Abs(a[p, c])) p = i;
                    }
                    if (Math.Abs(a[p, c]) < 1e-12)
                    {
                        return zero;
                    }
                    for (int j = 0; j < 8; j++)
                    {
                        double t = a[c, j];
                        a[c, j] = a[p, j];
                        a[p, j] = t;
                    }
                    double d = a[c, c];
                    for (int j = 0; j < 8; j++) a[c, j] /= d;
                    for (int i = 0; i < 4; i++)
                    {
                        if (i == c) continue;
                        double f = a[i, c];
                        for (int j = 0; j < 8; j++) a[i, j] -= f * a[c, j];
                    }
                }
                Matrix4x4 r = zero;
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        r[i, j] = (float)a[i, j + 4];
                    }
                }
                return r;
            }
        }

        public static Vector4 operator *(Matrix4x4 a, Vector4 v)
        {
            return new Vector4(Vector4.Dot(a.GetRow(0), v), Vector4.Dot(a.GetRow(1), v), Vector4.Dot(a.GetRow(2), v), Vector4.Dot(a.GetRow(3), v));
        }

        public Vector3 MultiplyPoint3x4(Vector3 v)
        {
            return this * new Vector4(v.x, v.y, v.z, 1f);
        }

        public override string ToString()
        {
            string s = "";
            for (int i = 0; i < 4; i++)
            {
                Vector4 r = GetRow(i);
                s += string.Format(CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", r.x, r.y, r.z, r.w);
            }
            return s;
        }
    }
}
