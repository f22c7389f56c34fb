/*
 * Provides one shared CourtineManager component through Instance. On first use it reuses the
 * component on a scene object named CourtineManager, adds the component to that object if it lacks
 * one, or else creates a new object.
 */
using UnityEngine;

public class CourtineManager : MonoBehaviour
{
    private static CourtineManager instance;

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static CourtineManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject courtineManager = GameObject.Find("CourtineManager");
                if (courtineManager)
                {
                    instance = courtineManager.GetComponent<CourtineManager>();

                    if (instance == null)
                    {
                        instance = courtineManager.AddComponent<CourtineManager>();
                    }

                }
                else
                {
                    courtineManager = new GameObject("CourtineManager");
                    instance = courtineManager.AddComponent<CourtineManager>();
                    // Only an object created here is kept across scene loads; an object found in
                    // the scene keeps its scene's lifetime.
                    DontDestroyOnLoad(courtineManager);
                }
            }
            return instance;
        }
    }
}
