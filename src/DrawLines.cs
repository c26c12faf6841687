/*
 * Draws a two-point line between the given positions and sets its material colour, taking the
 * alpha from the given ratio.
 */
using UnityEngine;

public class DrawLines : Base
{
    public LineRenderer lineRenderer;

    public override void init(string recycleType)
    {
        base.init(recycleType);
    }

    public void DrawConnectingLines(Vector3 forP, Vector3 toP,float a)
    {
        lineRenderer.positionCount = 2;
        Vector3[] points = new Vector3[2] {forP, toP};
        lineRenderer.SetPositions(points);
        ColorGradient(a);
    }

    public void ColorGradient(float rat)
    {
        Color startColor = new Color(129 / 255f, 234 / 255f, 1);
        // Start and target colours are equal, so r, g and b stay at 129/255, 234/255 and 1
        // whatever rat is. Only alpha varies: for example, rat 0.3 gives alpha 0.3.
        Color targetColor = startColor;

        float r = startColor.r + (targetColor.r - startColor.r) * rat;
        float g = startColor.g + (targetColor.g - startColor.g) * rat;
        float b = startColor.b + (targetColor.b - startColor.b) * rat;
        float a = rat;
        Color color = new Color(r, g, b, a);
        lineRenderer.material.SetColor("_Color", color);
    }
}
