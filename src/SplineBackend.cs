using UnityEngine;
using System;
using System.Collections.Generic;

//Simplified version of the one here http://forums.create.msdn.com/forums/p/50986/308598.aspx

//Hermite spline
public class SplineBackend
{
    bool m_initialized;
    float m_totalLength;

    List<Vector3> m_points = new List<Vector3>();
    List<Vector3> m_tangents = new List<Vector3>();
    List<float> m_arcLengths = new List<float>();

    /// <summary>
    /// The coefficient matrix is static and shared by every instance, and it is filled only once.
    /// </summary>
    static Matrix4x4 mCoeffs = new Matrix4x4();

    static bool matrixInitialized = false;

    public SplineBackend()
    {
        m_initialized = false;
        m_totalLength = 0.0f;
        InitializeMatrix();
    }

    public float Length
    {
        get
        {
            // Length is only valid after CalculateTangents has run since the last change to the
            // points.
            if (!m_initialized) throw new Exception("Assert");
            return m_totalLength;
        }
    }

    public int PointCount
    {
        get
        {
            return m_points.Count;
        }
    }

    public bool Initialized
    {
        get { return m_initialized; }
    }

    static void InitializeMatrix()
    {
        if (matrixInitialized)
        {
            return;
        }
        // The flag is set before the matrix is filled. Unsynchronized construction from several
        // threads could see a partly filled matrix.
        matrixInitialized = true;

        // Row, Column
        mCoeffs.m00 = 2;
        mCoeffs.m01 = -2;
        mCoeffs.m02 = 1;
        mCoeffs.m03 = 1;
        mCoeffs.m10 = -3;
        mCoeffs.m11 = 3;
        mCoeffs.m12 = -2;
        mCoeffs.m13 = -1;
        mCoeffs.m20 = 0;
        mCoeffs.m21 = 0;
        mCoeffs.m22 = 1;
        mCoeffs.m23 = 0;
        mCoeffs.m30 = 1;
        mCoeffs.m31 = 0;
        mCoeffs.m32 = 0;
        mCoeffs.m33 = 0;
    }

    // Call CalculateTangents() after
    // all points are added to make the spline valid
    public void AddPoint(Vector3 p)
    {
        // Recalculate tangents after adding points!
        m_initialized = false;
        // Adding a point invalidates the tangents and arc lengths until CalculateTangents runs
        // again.
        m_points.Add(p);
    }

    public Vector3 GetPoint(int index)
    {
        return m_points[index];
    }

    public void ChangePoint(int index, Vector3 newPosition)
    {
        // Recalculate tangents after changing points!
        m_initialized = false;
        m_points[index] = newPosition;
    }

    public void RemovePoint(int index)
    {
        // Recalculate tangents after removing points!
        m_initialized = false;
        m_points.RemoveAt(index);
    }

    public Vector3 GetTangent(int index)
    {
        if (!m_initialized) throw new Exception("m_initialized");
        return m_tangents[index];
    }

    // Maximum distance between passed point and points in spline
    public int GetClosestPointIndex(Vector3 point, float maxDistance)
    {
        // Returns the first point within range, not the nearest one. Returns -1 when no point is
        // within maxDistance.
        for (int i = 0; i < m_points.Count; ++i)
        {
            float distance = Vector3.Distance(point, m_points[i]);
            if (distance <= maxDistance)
            {
                return i;
            }
        }
        return -1;
    }

    // Calculate length of spline starting from 
    // first end point (includes) to second
    // end point (but doesnt include)
    public float GetArcLength(int startIndex, int endIndex)
    {
        if (!m_initialized) throw new Exception();
        // endIndex is exclusive, so equal indices are rejected and not treated as zero length.
        if (startIndex >= endIndex) throw new Exception();
        if (startIndex >= m_arcLengths.Count) throw new Exception();
        if (endIndex >= m_arcLengths.Count) throw new Exception();

        float arcLengths = 0;
        for (int j = startIndex; j < endIndex; j++)
        {
            arcLengths += m_arcLengths[j];
        }

        return arcLengths;
    }

    // Calculate length of spline starting from t0 (includes) to t1 (but
    // doesnt include)
    public float GetArcLength(float t0, float t1)
    {
        if (!(t0 >= 0.0f) || t0 > 1.0f) throw new Exception();
        if (!(t1 >= 0.0f) || t1 > 1.0f) throw new Exception();
        if (t0 >= t1) throw new Exception();

        // Maps normalized t onto segments. With 5 points, t = 0.6 gives 2.4, which is segment 2 at
        // 40 percent of its length.
        float t = t0 * (m_points.Count - 1);
        int startIndex = (int)t;             //intentional cutoff
        float startLength = t - startIndex;

        t = t1 * (m_points.Count - 1);
        int endIndex = (int)t;               //intentional cutoff
        float endLength = t - endIndex;

        if (startIndex >= m_arcLengths.Count) throw new Exception();
        if (endIndex >= m_arcLengths.Count) throw new Exception();

        float arcLength = 0.0f;
        if (startIndex == endIndex)
        {
            // Both ends fall in one segment, so only the fraction between them is counted. This
            // assumes arc length is linear in local t.
            arcLength = m_arcLengths[startIndex] * (endLength - startLength);
        }
        else
        {
            // Cannot be reached once the two indices are unequal, because t0 < t1 ensures start <
            // end.
            if (startIndex >= endIndex) throw new Exception();

            arcLength = m_arcLengths[startIndex] * (1 - startLength);    // start
            for (int i = (startIndex + 1); i < endIndex; i++)            // in between
            {
                arcLength += m_arcLengths[i];
            }
            // When t1 is 1.0, endIndex is the last point and endLength is 0, so that entry adds
            // nothing.
            arcLength += m_arcLengths[endIndex] * endLength;            // finish
        }

        return arcLength;
    }

    // Specify normalized (0 to 1) spline length to
    // interpolate between points
    public Vector3 Interpolate(float t)
    {
        if (!m_initialized) throw new Exception();
        // The !(t >= 0) form also rejects NaN.
        if (!(t >= 0.0f) || t > 1.0f) throw new Exception();

        float scaledT = t * (m_points.Count - 1);
        // At t = 1 the index is the last point, and the overload below returns that point
        // directly.
        int fromIndex = (int)scaledT;             //intentional cutoff
        t = scaledT - fromIndex;

        return Interpolate(fromIndex, t);
    }

    // Interpolate between point i and i+1
    public Vector3 Interpolate(int fromIndex, float t)
    {
        if (!m_initialized) throw new Exception();
        if (fromIndex >= m_points.Count) throw new Exception();

        // interpolating from the last point
        if (fromIndex + 1 == m_points.Count)
        {
            return m_points[fromIndex];
        }

        // The t==0 && t==1 shortcuts provide code-stability 
        // when interpolating between two identical control points
        if (t == 0.0f)
        {
            return m_points[fromIndex];
        }
        if (t == 1.0f)
        {
            return m_points[fromIndex + 1];
        }

        // Standard cubic Hermite basis functions h1..h4 weight p0, p1, m0 and m1. At t = 0.5 they
        // are 0.5, 0.5, 0.125 and -0.125.
        float t2 = t * t;
        float t3 = t2 * t;

        Vector3 p0 = m_points[fromIndex];
        Vector3 p1 = m_points[fromIndex + 1];
        Vector3 m0 = m_tangents[fromIndex];
        Vector3 m1 = m_tangents[fromIndex + 1];

        // Direct calculation of Hermite Splines equation, sharing 
        // the basis function results between x, y and z components.
        float h1 = 2 * t3 - 3 * t2 + 1;
        float h2 = -2 * t3 + 3 * t2;
        float h3 = t3 - 2 * t2 + t;
        float h4 = t3 - t2;

        return new Vector3(
            h1 * p0.x + h2 * p1.x + h3 * m0.x + h4 * m1.x,
            h1 * p0.y + h2 * p1.y + h3 * m0.y + h4 * m1.y,
            h1 * p0.z + h2 * p1.z + h3 * m0.z + h4 * m1.z
        );
    }
 
	public void CalculateTangents()
	{
        int pointCount = m_points.Count;

        // At least two points are needed because each tangent uses a neighbouring point.
        if (pointCount <= 1)
        {
			throw new Exception();
		}

        // If first point == last then we generate closed spline
        bool closedSpline;
        // Exact Vector3 equality. The end points must be identical for the spline to be treated as
        // closed.
        if (m_points[0].Equals(m_points[pointCount - 1]))
        {
            closedSpline = true;
        }
        else
        {
            closedSpline = false;
        }

        // Step 1: Calculate tangents at control points
        m_tangents.Clear();
        for (int i = 0; i < pointCount; i++)
        {
            // First point
            if (i == 0)
            {
                if (closedSpline)
                {
                    // The closed case wraps to the second-to-last point, because the last point
                    // duplicates the first.
                    m_tangents.Add(0.5f * (m_points[1] - m_points[pointCount - 2]));
                }
                else
                {
                    m_tangents.Add(0.5f * (m_points[1] - m_points[0]));
                }
            }
            // Last point
            else if (i == (pointCount - 1))
            {
                if (closedSpline)
                {
                    // Reusing the first tangent keeps the closed loop smooth where the ends meet.
                    m_tangents.Add(m_tangents[0]);
                }
                else
                {
                    // The one-sided tangent at an open end is half the difference to its only
                    // neighbour.
                    m_tangents.Add(0.5f * (m_points[i] - m_points[i - 1]));
                }
            }
            // Anything in between
            else
            {
                m_tangents.Add(0.5f * (m_points[i + 1] - m_points[i - 1]));
            }
        }

        // Step 2: Calculate arc lengths
        m_initialized = true;
        m_totalLength = 0.0f;
        m_arcLengths.Clear();
        // The last point has no following segment. Interpolate returns the same point for it, so
        // its entry is 0.
        for (int p = 0; p < pointCount; p++)
        {
            float arcLength = 0.0f;
            // Each segment's length is approximated by a 15-piece polyline, so curved segments
            // come out slightly short.
            for (int substepIndex = 0; substepIndex < 15; substepIndex++)
            {
                float startT = (float)substepIndex / 15;
                float endT = (float)(substepIndex + 1) / 15;
                arcLength += Vector3.Distance(Interpolate(p, startT), Interpolate(p, endT));
            }
            m_arcLengths.Add(arcLength);
            m_totalLength += arcLength;
        }
	}
}
