using UnityEngine;
using System.Collections.Generic;

public class EVLENORPlayAnimator : MonoBehaviour 
{
    /// <summary>
    /// 播放完成动画，进行初始化摄像机位置和 UI 贴图位置
    /// </summary>
    /// 
    /// <remarks>   
    /// 1. 需要计算 UIImage 各自的父类 Transform, 12 个
    /// 2. 修改各自的父类引用， FiveGoldenFlowers 和 Panshi 下面的被引用对象需要一起修改
    /// </remarks>
    public void Init()
    {
        Debug.Log("播放动画完成");

        // 抽象列表对象 listTransformParent，用于保存 UIImage 父类 Transform
        List<Transform> listTransformParent = new List<Transform>();

        for (int i = 0; i < 12; i++)
        {
            listTransformParent.Add(zUIManager.Self.ImageEasy[i].trans.parent);
        }

        // Fixed permutation: piece 0 goes under slot 8's parent, piece 1 under slot 0's, and so
        // on; each parent is used exactly once.
        zUIManager.Self.ImageEasy[0].trans.parent = listTransformParent[8];
        zUIManager.Self.ImageEasy[1].trans.parent = listTransformParent[0];
        zUIManager.Self.ImageEasy[2].trans.parent = listTransformParent[9];
        zUIManager.Self.ImageEasy[3].trans.parent = listTransformParent[2];
        zUIManager.Self.ImageEasy[4].trans.parent = listTransformParent[10];
        zUIManager.Self.ImageEasy[5].trans.parent = listTransformParent[3];
        zUIManager.Self.ImageEasy[6].trans.parent = listTransformParent[4];
        zUIManager.Self.ImageEasy[7].trans.parent = listTransformParent[11];
        zUIManager.Self.ImageEasy[8].trans.parent = listTransformParent[7];
        zUIManager.Self.ImageEasy[9].trans.parent = listTransformParent[5];
        zUIManager.Self.ImageEasy[10].trans.parent = listTransformParent[6];
        zUIManager.Self.ImageEasy[11].trans.parent = listTransformParent[1];

        // 设置动画模型的 Animator 为 false，可以找出正确的摄像机 Transform 位置（即各轴的旋转角度）
        GetComponent<Animator>().enabled = false;

        // 初始化过的 UIImage 对象，因为 childs 中元素 Transform 的 localPosition 非单位矩阵
        for (int i = 0; i < 12; i++)
        {
            // 所以把 childs 中 12 个元素的 localPosition 初始化，让各自的 localPosition 为 Vector3.zero
            zUIManager.Self.ImageEasy[i].trans.localPosition = Vector3.zero;
        }

    }
}
