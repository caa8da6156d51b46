/*
 * Bookkeeping for one animator state: its start time, whether it has started playing, and its
 * original length.
 */
using UnityEngine;

public class CAnimatorStateInfo
{
    public float startTime;//状态开始的时间
    public bool bStartPlay;//状态是否开始播放
    public float originalLength;
}
