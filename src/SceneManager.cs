/*
 * Keeps a lazily created, scene-wide movement rectangle that the current fight mode may adjust,
 * and pushes new bounds to the camera and every character's movement controller.
 */
using UnityEngine;

public class SceneManager
{
    public Rect             MoveRange;
    private static SceneManager _instance;

    /// <summary>
    /// Runs on the first Instance access, using whatever fight mode is current then.
    /// </summary>
    public SceneManager()
    {
        MoveRange = Common.DefaultMoveRange;
        if (FightManager.Instance.CurFightMode != null)
        {
            MoveRange = FightManager.Instance.CurFightMode.GetReallyMoveRange(MoveRange);
        }
    }

    public static SceneManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new SceneManager();
            return SceneManager._instance;
        }
    }

    /// <summary>
    /// Each vector holds the minimum in x and the maximum in y; without a fight mode, only the
    /// rectangle changes.
    /// </summary>
    public void SetMoveRange(Vector2 rangeXVec, Vector2 rangeYVec)
    {
        MoveRange.xMin = rangeXVec.x;
        MoveRange.xMax = rangeXVec.y;
        MoveRange.yMin = rangeYVec.x;
        MoveRange.yMax = rangeYVec.y;
        if (FightManager.Instance.CurFightMode == null)
            return;

        MoveRange = FightManager.Instance.CurFightMode.GetReallyMoveRange(MoveRange);
        // The camera gets the raw x bounds, not the adjusted rectangle.
        CameraManager.Instance.SetRangeX(rangeXVec);

        
        foreach (var kv in CharacterManager.Instance.AllCharacters)
        {
            foreach (var c in (kv.Value))
            {
                c.MoveCtrl.SetNextRange(MoveRange);
            }
        }
    }
}
