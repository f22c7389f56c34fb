/// <summary>
/// 武学图标
/// </summary>
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the original sorting order of every child SpriteRenderer and RendererLayer once. Later
/// calls can then shift sorting relative to those originals, or tint the sprites.
/// </summary>
public class WuXueIcon : MonoBehaviour
{

    private bool _init = false;
    private List<SpriteRenderer> _allSpriteRenderers;
    /// <summary>
    /// Parallel to _allSpriteRenderers: entry i holds the sortingOrder that renderer i had when
    /// Init ran.
    /// </summary>
    private List<int> _allSpriteRenderersOldLayerValue;
    private List<RendererLayer> _allRendererLayers;
    private List<int> _allRendererLayersOldLayerValue;
    public GameObject FxRoot;

    /// <summary>
    /// Runs only once; after the first call it returns at once. The baseline orders come from the
    /// children present at that moment, including inactive ones, because GetComponentsInChildren is
    /// passed true.
    /// </summary>
    public void Init()
    {
        if (_init)
        {
            return;
        }

        _allSpriteRenderers = new List<SpriteRenderer>();
        _allSpriteRenderersOldLayerValue = new List<int>();
        _allRendererLayers = new List<RendererLayer>();
        _allRendererLayersOldLayerValue = new List<int>();

        // These replace the empty lists created just above. The null checks that follow guard
        // against ToDynList returning null.
        _allSpriteRenderers = KGFUtility.ToDynList<SpriteRenderer>(GetComponentsInChildren<SpriteRenderer>(true));
        _allRendererLayers = KGFUtility.ToDynList<RendererLayer>(GetComponentsInChildren<RendererLayer>(true));

        if (_allSpriteRenderers != null)
        {
            foreach (SpriteRenderer sprite in _allSpriteRenderers)
            {
                _allSpriteRenderersOldLayerValue.Add(sprite.sortingOrder);
            }
        }

        if (_allRendererLayers != null)
        {
            foreach (RendererLayer renderLayer in _allRendererLayers)
            {
                _allRendererLayersOldLayerValue.Add(renderLayer.sortingOrder);
            }
        }

        _init = true;
    }

    /// <summary>
    /// Offsets are applied to the saved originals, not to the current values, so repeated calls do
    /// not accumulate. With originals 3 and 5, SetLayer(2) gives 5 and 7, and calling SetLayer(2)
    /// again still gives 5 and 7.
    /// </summary>
    public void SetLayer(int addLayer)
    {
        // Ensures the originals are captured before the first change.
        Init();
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

    /// <summary>
    /// Only SpriteRenderers are tinted; RendererLayer entries are left alone. Unlike SetLayer, this
    /// does not call Init, so it changes nothing until Init or SetLayer has run.
    /// </summary>
    public void SetColor(Color color)
    {
        if (_allSpriteRenderers != null)
        {
            for (int i = 0; i < _allSpriteRenderers.Count; i++)
            {
                _allSpriteRenderers[i].color = color;
            }
        }
    }
}
