/*
 * Pairs a bone type with its Transform and an initial local position and rotation, which
 * SetInitPosAndRots fills in after construction.
 */
using UnityEngine;
using System;

[Serializable]
public class AnimBoneInfo {

    public AnimBoneType AnimBoneType;
    public Transform Bone;
    //由于2倍速动画的存在,会造成不关联,因此这表明对应的动画初始局部坐标
    public Vector3 InitPos;
    public Quaternion InitRots;

    public AnimBoneInfo(AnimBoneType type,Transform bone)
    {
        AnimBoneType = type;
        Bone = bone;
    }

    public void SetInitPosAndRots(Vector3 initPos,Quaternion initRots)
    {
        InitPos = initPos;
        InitRots = initRots;
    }
}

public class AnimBoneInitTransInfo{
    public AnimBoneType AnimBoneType;
    public Vector3 InitPos;
    /// <summary>
    /// Rotation is held as a Vector4 here, unlike the Quaternion in AnimBoneInfo.InitRots.
    /// </summary>
    public Vector4 InitRots;
}
