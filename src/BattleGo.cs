/*
 * Shows the go object in a blinking loop after Space or ShowGo, and plays the go sound each time
 * ShowGo runs; Q or HideGo stops further showings.
 */
using UnityEngine; 

public class BattleGo : MonoBehaviour
{
    public GameObject goObj;

    private bool _show;
    private float _showTiming;

    void Start()
    {
        goObj.SetActive(false);
    }

    public void ShowGo()
    {
        _show = true;
        _showTiming = 0;

        AudioManager.PlaySound(AudioManager.GoFilePath);
    }

    public void HideGo()
    {
        _show = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            ShowGo();
        }
        else if (Input.GetKeyDown(KeyCode.Q))
        {
            HideGo();
        }

        if (_show && _showTiming >= 0)
        {
            if (!goObj.activeSelf)
            {
                goObj.SetActive(true);
            }
        }
        _showTiming += Time.deltaTime;
        if (goObj.activeSelf)
        {
            if (_showTiming >= 2)
            {
                // Subtracting 6 after 2 visible seconds leaves the timer at -4, so while _show
                // stays true the object reappears 4 seconds later; HideGo stops that but leaves a
                // visible object up until its 2 seconds pass.
                _showTiming -= 6;
                goObj.SetActive(false);
            }
        }
    }
}
