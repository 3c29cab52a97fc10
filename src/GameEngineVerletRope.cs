using UnityEngine;

/// <summary>
/// A verlet line of points from a start body to an end body, drawn with a LineRenderer. It reports
/// the rope's angle, its length at creation and how far it is stretched beyond that.
/// </summary>
public class GameEngineVerletRope : MonoBehaviour
{
    public LineRenderer lineRenderer;

    const int pointCount = 12;

    Rigidbody2D startBody, endBody;
    bool useGravity;
    float stiffness, damping;
    float length;
    bool isActive;
    Vector2[] points, previousPoints;

    public void createRope(Rigidbody2D startBody, Rigidbody2D endBody, bool useGravity, float stiffness, float damping)
    {
        this.startBody = startBody;
        this.endBody = endBody;
        this.useGravity = useGravity;
        this.stiffness = stiffness;
        this.damping = damping;

        Vector2 start = startBody.transform.position;
        Vector2 end = endBody.transform.position;
        length = Vector2.Distance(start, end);

        points = new Vector2[pointCount];
        previousPoints = new Vector2[pointCount];
        for(int i = 0; i < pointCount; i++)
        {
            points[i] = start + (end - start) * (i / (pointCount - 1.0f));
            previousPoints[i] = points[i];
        }

        isActive = true;
        lineRenderer.enabled = true;
        Draw();
    }

    public void destroyRope()
    {
        isActive = false;
        lineRenderer.enabled = false;
    }

    public bool IsRopeActive()
    {
        return isActive;
    }

    /// <summary>
    /// Degrees of the line from the start body to the end body; straight below is -90.
    /// </summary>
    public float getAngle()
    {
        Vector2 line = endBody.transform.position - startBody.transform.position;

        return Mathf.Atan2(line.y, line.x) * Mathf.Rad2Deg;
    }

    public float GetLength()
    {
        return length;
    }

    public float GetStretchOverlength()
    {
        return Vector2.Distance(startBody.transform.position, endBody.transform.position) - length;
    }

    void Update()
    {
        if(isActive == false)
        {
            return;
        }

        Vector2 gravity = useGravity ? new Vector2(0.0f, -9.81f * Time.deltaTime * Time.deltaTime) : new Vector2(0.0f, 0.0f);
        for(int i = 1; i < pointCount - 1; i++)
        {
            Vector2 point = points[i];
            points[i] = point + (point - previousPoints[i]) * (1.0f - damping) + gravity;
            previousPoints[i] = point;
        }

        // The ends stay on the bodies; each segment is pulled toward its share of the length.
        points[0] = startBody.transform.position;
        points[pointCount - 1] = endBody.transform.position;
        float segmentLength = length / (pointCount - 1);
        for(int i = 0; i < pointCount - 1; i++)
        {
            Vector2 segment = points[i + 1] - points[i];
            float distance = segment.magnitude;
            if(distance > 0.0f)
            {
                Vector2 correction = segment * ((distance - segmentLength) / distance * stiffness * 0.5f);
                if(i > 0)
                {
                    points[i] = points[i] + correction;
                }
                if(i + 1 < pointCount - 1)
                {
                    points[i + 1] = points[i + 1] - correction;
                }
            }
        }

        Draw();
    }

    void Draw()
    {
        lineRenderer.positionCount = pointCount;
        for(int i = 0; i < pointCount; i++)
        {
            lineRenderer.SetPosition(i, points[i]);
        }
    }
}
