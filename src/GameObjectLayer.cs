/*
 * Lets a whole object hierarchy be moved up or down in draw order by an offset from its original
 * sorting orders. Init must run first: it collects SpriteRenderer and RendererLayer components,
 * inactive ones included, and records each one's sorting order in a list at the same index.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectLayer
{

    private List<SpriteRenderer> _allSpriteRenderers;
    private List<int> _allSpriteRenderersOldLayerValue;

    private List<RendererLayer> _allRendererLayers;
    private List<int> _allRendererLayersOldLayerValue;

    

    public void Init(GameObject obj)
    {
        _allSpriteRenderers = new List<SpriteRenderer>();
        _allSpriteRenderersOldLayerValue = new List<int>();

        _allRendererLayers = new List<RendererLayer>();
        _allRendererLayersOldLayerValue = new List<int>();

        _allSpriteRenderers = KGFUtility.ToDynList(obj.GetComponentsInChildren<SpriteRenderer>(true));
        _allRendererLayers = KGFUtility.ToDynList(obj.GetComponentsInChildren<RendererLayer>(true));

        if (_allSpriteRenderers != null)
        {
            foreach (SpriteRenderer tempSpriteRenderer in _allSpriteRenderers)
            {
                _allSpriteRenderersOldLayerValue.Add(tempSpriteRenderer.sortingOrder);
            }
        }

        if (_allRendererLayers != null)
        {
            foreach (RendererLayer rendererLayer in _allRendererLayers)
            {
                _allRendererLayersOldLayerValue.Add(rendererLayer.sortingOrder);
            }
        }
    }

	/// <summary>
	/// Sets each order to its recorded value plus addLayer, so calls never accumulate: an original
	/// 5 becomes 15 after SetLayer(10), then 5 again after SetLayer(0). Components added after Init
	/// are not touched.
	/// </summary>
	public void SetLayer(int addLayer)
	{
        if (_allSpriteRenderers != null)
        {
            for (int i = 0; i < _allSpriteRenderers.Count; i++)
            {
                _allSpriteRenderers[i].sortingOrder = _allSpriteRenderersOldLayerValue[i] + addLayer;
            }
        }
        if (_allRendererLayers != null)
        {
            for (int i = 0; i < _allRendererLayers.Count; i++)
            {
                _allRendererLayers[i].sortingOrder = _allRendererLayersOldLayerValue[i] + addLayer;
            }
        }
	}
}
