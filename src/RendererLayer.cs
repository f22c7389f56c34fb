/*
 * Runs in the editor as well as in play mode. It collects the renderers of all child particle
 * systems, inactive ones included, and forces them onto the configured sorting layer and order.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class RendererLayer : MonoBehaviour 
{
    public string sortingLayerName = "UI";
    public int sortingOrder = 50;
    List<Renderer> _renderer;
    ParticleSystem[] _ps;
    Renderer _tempRenderer;

    void Update()
    {
        // In edit mode it re-collects every update, so hierarchy changes are picked up. In play
        // mode it collects only while the list is missing or empty.
        if (Application.isEditor == true && Application.isPlaying == false)
        {
            GetRenderers();
        }
        else if (_renderer == null || _renderer.Count == 0)
        {
            GetRenderers();
        }

        // In play mode the values are applied only every 15th frame; in edit mode they are applied
        // every update.
        if (Application.isPlaying == true && Time.frameCount % 15 != 0)
        {
            return;
        }

        if(_renderer != null)
        {
            for (int i = 0; i < _renderer.Count; i++)
            {
                // Each property is written only when it differs from the target value.
                if (_renderer[i].sortingOrder != sortingOrder)
                {
                    _renderer[i].sortingOrder = sortingOrder;
                }
                if (_renderer[i].sortingLayerName != sortingLayerName)
                {
                    _renderer[i].sortingLayerName = sortingLayerName;
                }
            }

        }
    }

    public void GetRenderers()
    {
        _renderer = new List<Renderer>();
        _ps = GetComponentsInChildren<ParticleSystem>(true);
        if (_ps == null)
        {
            return;
        }
        for (int i = 0; i < _ps.Length; i++)
        {
            _tempRenderer = _ps[i].GetComponent<Renderer>();
            if (_tempRenderer != null)
            {
                _renderer.Add(_tempRenderer);
            }
        }
    }
}
