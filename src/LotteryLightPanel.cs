/*
 * Switches a set of sprites between lit, which is white, and unlit, which is dark grey at 32/255
 * per channel, keeping each sprite's own alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryLightPanel : MonoBehaviour
{
    public List<UI2DSprite> LightSprites;

    private List<float> _oldAlphas;
    private bool _init;

    public void Init()
    {
        if (_init)
        {
            return;
        }

        _oldAlphas = new List<float>();
        for (int i = 0; i < LightSprites.Count; ++i)
        {
            _oldAlphas.Add(LightSprites[i].color.a);
        }

        _init = true;
    }

    // 设置抽奖时候是亮着还是灭着的表现
    public void SetLightDisplay(bool isLighting)
    {
        // Init runs only once, on first use, so the stored alphas are the sprites' starting ones.
        Init();

        // 需要亮着表现
        if (isLighting)
        {
            for (int i = 0; i < LightSprites.Count; ++i)
            {
                LightSprites[i].color = new Color(1, 1, 1, _oldAlphas[i]);
            }
        }
        else
        {
            for (int i = 0; i < LightSprites.Count; ++i)
            {
                LightSprites[i].color = new Color(32 / 255.0f, 32 / 255.0f, 32 / 255.0f, _oldAlphas[i]);
            }
        }
    }
}
