/*
 * Draws one highlighted pay line. Init sets the line label, color, sort order and points, puts the
 * star icon at the first point and starts a countdown. Update destroys the object once timeLive
 * seconds have passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slot_LineEffect : MonoBehaviour
{

    public LineRenderer LineRender;
    public float timeLive = 0.2f;
    private bool isShow;

    public UISprite StarIcon;
    public UILabel LineText;
	
    // Update is called once per frame
    void Update()
    {
        if (isShow)
        {
            // timeLive is spent in place, so the object is destroyed once, timeLive seconds after
            // Init.
            timeLive -= Time.deltaTime;
            if (timeLive <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    public void Init(int indexLine, List<Vector3> positions, int sortOrder, Color color)
    {
        LineText.text = indexLine.ToString();
        LineRender.startColor = color;
        LineRender.endColor = color;
        LineRender.sortingOrder = sortOrder;
        LineRender.positionCount = positions.Count;
        LineRender.SetPositions(positions.ToArray());

        StarIcon.color = LineRender.startColor;
        StarIcon.transform.localPosition = positions[0];

        isShow = true;
    }
}
