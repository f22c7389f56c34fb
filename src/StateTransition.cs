/*
 * Draws the editor arrow for one transition between two states. Each LateUpdate it finds where the
 * line between the two state boxes crosses their edges. It then places the sprite at the start
 * point, rotates it toward the end point and stretches its width to the gap. When the start state
 * no longer has the edge, or its manager no longer holds the start state, the arrow removes itself
 * from the controller's list and destroys its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateTransition : MonoBehaviour
{
    private int _count;

    private List<Vector3> _positions;

    private float _depth;

    public Texture Texure;

    public Texture Arrow;

    public UI2DSprite NGUIArrow;

    private StateBase _startState;
    private StateBase _endState;
    private float _distance;
    private float _arrowLength;

    private Vector2 _endReallyPos;

    public void Init(StateBase startState,StateBase endState)
    {
        _startState = startState;
        _endState = endState;
    }

    /// <summary>
    /// Returns the point on state2's box edge in the direction of state1, pushed further out by
    /// remind. It returns zero when either state has no widget.
    /// </summary>
    public Vector2 GetReallyPos(StateBase state1, StateBase state2, float remind = 0)
    {
        if (state2 == null || state2.StateGUIItem == null)
        {
            return Vector2.zero;
        }

        Vector2 posStart = state2.StateGUIItem.transform.localPosition;
        if (state1 == null || state1.StateGUIItem == null)
        {
            return Vector2.zero;
        }
        // Both anchor points are moved down by half their background height times state1's scale,
        // and the box sizes below use that same scale.
        Vector3 posEnd = state1.StateGUIItem.transform.localPosition + new Vector3(0, -state1.StateGUIItem.Background.height / 2f * state1.StateGUIItem.transform.localScale.x, 0);

        Vector3 posStart2 = state2.StateGUIItem.transform.localPosition + new Vector3(0, -state2.StateGUIItem.Background.height / 2f * state1.StateGUIItem.transform.localScale.x, 0);
        Vector3 normalize = (posEnd - posStart2).normalized;
        float width = state2.StateGUIItem.Background.width / 2f * state1.StateGUIItem.transform.localScale.x;
        float height = state2.StateGUIItem.Background.height / 2f * state1.StateGUIItem.transform.localScale.x;


        float len = 0;
        // len is the distance from the anchor to the box edge along the direction: the hypotenuse
        // with horizontal side width when the direction is mostly horizontal, otherwise with
        // vertical side height. For example, width 50 and direction (0.8, 0.6) give
        // sqrt((50/1.333)^2 + 50^2) = 62.5.
        if (normalize.y == 0)
        {
            len = width;
        }
        else if (normalize.x == 0)
        {
            len = height;
        }
        else if (Mathf.Abs(normalize.x / normalize.y) > 1)
        {
            len = Mathf.Sqrt(width / (normalize.x / normalize.y) * (width / (normalize.x / normalize.y)) + width * width) + remind;
        }
        else
        {
            len = Mathf.Sqrt(height * (normalize.x / normalize.y) * (height * (normalize.x / normalize.y)) + height * height) + remind;
        }
        posStart = posStart2 + normalize * len;

        return posStart;
    }


    private List<Vector2> GetArrowLine(Vector2 pos, Vector2 dir)
    {
        List<Vector2> posList = new List<Vector2>();

        float ang = 60f;
        // Builds two rays from pos, made by rotating dir by +ang and -ang with Mathf.Cos and
        // Mathf.Sin, each with twenty points two units apart.
        Vector2 normalize1 = new Vector2(dir.x * Mathf.Cos(ang) - dir.y * Mathf.Sin(ang), dir.x * Mathf.Sin(ang) + dir.y * Mathf.Cos(ang)).normalized;
        Vector2 normalize2 = new Vector2(dir.x * Mathf.Cos(-ang) - dir.y * Mathf.Sin(-ang), dir.x * Mathf.Sin(-ang) + dir.y * Mathf.Cos(-ang)).normalized;
        for (int i = 0; i < 20; i++)
        {
            posList.Add(normalize1 * i * 2 + pos);
            posList.Add(normalize2 * i * 2 + pos);
        }
        return posList;
    }

    void DrawTextures()
    {
    }

    void OnGUI()
    {
    }

    void LateUpdate()
    {
        if (SingleGameGUIController.Instance == null)
        {
            return;
        }
        // The edge counts as gone when the start state has no manager, no longer lists the end
        // state, or is no longer in its manager's States.
        if (_startState == null || _startState.Manager == null || !_startState.ToStates.Contains(_endState) || !_startState.Manager.States.ContainsKey(_startState.AIStateData.Id))
        {

            SingleGameGUIController.Instance.StateGUIController.AllTransitions.Remove(this);
            Destroy(gameObject);
        }

        // The start point lies on the start box's edge facing the end state. The end point lies on
        // the end box's edge, pushed out by _arrowLength.
        var startpos = GetReallyPos(_endState, _startState);

        _endReallyPos = GetReallyPos(_startState, _endState, _arrowLength);

        NGUIArrow.transform.localPosition = startpos;

        Vector3 direction = _endReallyPos - startpos;
        float y = 0f;
        // Atan only covers -90 to 90 degrees, so the left half is shifted by 180. With x 0 the
        // angle is set straight up or down.
        if (direction.x != 0)
        {
            y = Mathf.Atan(direction.y / direction.x) * 180f / Mathf.PI;
        }
        else if (direction.y != 0)
        {
            y = direction.y > 0 ? 90f : -90f;
        }
        // For example, direction (-1, -1) gives 45 from Atan, which this shifts to -135.
        if (direction.x < 0 && direction.y < 0)
        {
            y = -180f + y;
        }
        else if (direction.x < 0 && direction.y >= 0)
        {
            y = 180f + y;
        }

        NGUIArrow.transform.localScale = new Vector3(SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue, SingleGameGUIController.Instance.StateGUIController.GuiScaleValue);
        NGUIArrow.transform.localEulerAngles = new Vector3(NGUIArrow.transform.localEulerAngles.x, NGUIArrow.transform.localEulerAngles.y, y);
        // The width is divided by the scale so that the drawn length matches the gap after
        // scaling.
        NGUIArrow.width = (int) (direction.magnitude / NGUIArrow.transform.localScale.x);
    }

    public Vector2 GUIToScreenPoints(Vector2 vec)
    {
        Vector2 newVec = Vector2.zero;
        // Flips y between a top-left and a bottom-left origin: y 100 on a 1080-high screen becomes
        // 980.
        newVec = new Vector2(vec.x, Screen.height - vec.y);
        return newVec;
    }

    public void SetPosition(Vector3 startPos, Vector3 endPos)
    {

        startPos.z = 0.0f;
        endPos.z = 0.0f;
        // Uses five points per unit of distance and at least one, so a distance of 2 gives 10.
        _count = (int)(Vector3.Distance(endPos, startPos) * 5);
        if (_count < 1) { _count = 1; }
        _positions = new List<Vector3>();
        for (int i = 0; i < _count; i++)
        {
            // Each point lies i units from startPos along the normalized direction.
            Vector3 pos = (endPos - startPos).normalized * i + startPos;
            _positions.Add(pos);
        }
    }
}
