/*
 * Matchmaking wait screen. It counts elapsed seconds, cycles one to three dots on a label, and
 * after 20 seconds closes HudMatch, disconnects the socket, shows a timeout tip and logs an event.
 */
using UnityEngine;

public class MatchingPanel : MonoBehaviour
{

    public UILabel labelloading;
    public UILabel waittimenum;
    private float resttime = 0;
    private float currenttime = 0;
    int numindex = 0;
 

    /// <summary>
    /// Activating the object first runs OnEnable, and the counters are then reset again before the
    /// dot timer starts from now.
    /// </summary>
    public void OpenPanel()
    {
        gameObject.SetActive(true);
        resttime = 0;
       currenttime = RealTime.time;
       numindex = 0;
        UpdateUI();

    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    public void UpdateUI()
    {

    }


    private void OnEnable()
    {
        resttime = 0;
    }

  void Update()
    {
      if (waittimenum != null)
      {
          // The elapsed time grows only while waittimenum is assigned, so the 20-second timeout
          // depends on it.
          resttime += RealTime.deltaTime;
          waittimenum.text = Mathf.FloorToInt(resttime).ToString() + "秒";
      }


      // The dot count advances more than one second after the last change. numindex 1 shows two
      // dots, 2 shows three and 3 shows one.
      if (labelloading != null && RealTime.time - currenttime > 1)
      {
          numindex++;
          currenttime = RealTime.time;
          if (numindex % 3 == 0)
          {
              labelloading.text = "正在寻找旗鼓相当的对手.";
          }
          else if (numindex % 3 == 1)
          {
              labelloading.text = "正在寻找旗鼓相当的对手..";
          }
          else if (numindex % 3 == 2)
          {
              labelloading.text = "正在寻找旗鼓相当的对手...";
          }
        
      }

      // This closes HudMatch, the hud that owns this panel, and logs the timeout with empty extra
      // fields.
      if (resttime > 20)
      {
          HudManager.Instance.CloseHud(HudType.HudMatch);
          PhotonSocket.Instance.Disconnect();

          HudTips.Instance.PlayTip("匹配超时");
          CollectInfoManager.TalkingDataEvent(TalkingDataEvent.JueDouChang_Match,"匹配超时", string.Empty, string.Empty);

      }

    }




}
