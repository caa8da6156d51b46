// Stand-in for FXMaker's NcCurveAnimation: the effect's curves and their target colours (nothing is drawn).
using UnityEngine;

public class NcCurveAnimation : MonoBehaviour
{
    public class NcInfoCurve
    {
        public Color m_ToColor = Color.white;
    }

    NcInfoCurve[] m_CurveInfoList = { new NcInfoCurve() };

    public NcInfoCurve GetCurveInfo(int nIndex) => m_CurveInfoList[nIndex];
}
