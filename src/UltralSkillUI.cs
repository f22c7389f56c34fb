/*
 * Prepares a skill effect UI. Init moves the object to the given layer through GameObjectLayer,
 * sets every animator's speed, and shows MaskObj only outside the Level scene. Play then starts
 * each animator's "Animation" state at the speed Init set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UltralSkillUI : MonoBehaviour
{
    GameObjectLayer _objLayer;
    public GameObject MaskObj;
    public List<Animator> Animators;
    public void Init(int addLayer,float speed = 1)
    {
        _objLayer = new GameObjectLayer();
        _objLayer.Init(gameObject);
        _objLayer.SetLayer(addLayer);

        for (int i = 0; i < Animators.Count; i++)
        {
            Animators[i].speed = speed;
        }

        // The check compares the loaded scene's name with the Level entry's name.
        if (Application.loadedLevelName == SceneName.Level.ToString())
        {
            if (MaskObj != null)
            {
                MaskObj.SetActive(false);
            }
            
        }
        else
        {
            if (MaskObj != null)
            {
                MaskObj.SetActive(true);
            }
            
        }
    }

    public void Play()
    {
        for (int i = 0; i < Animators.Count; i++)
        {
            Animators[i].Play("Animation");
        }
    }
}
