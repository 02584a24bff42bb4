using UnityEngine;

/// <summary>
/// 增加球的数量的物品
/// </summary>
public class BrickAddBall : BrickItems
{
    [SerializeField]
    private int count = 1;
    /// <summary>
    /// 增加的数量
    /// </summary>
    public int Count { get => count; set => count = value; }
    /// <summary>
    /// 球的数量增加
    /// </summary>
    public override void hitEffect()
    {
        // This raises AddBall, not Ball, so it adds to the shown total but not to the skill-1
        // threshold.
        data.AddBall += Count;
        system.refreshUI();
    }
}
