/*
 * Plays the flight of one opened card along a path object: Init hides the card, tints the path's
 * curve animation by the card's Intensity and scrolls the path texture, and MediaComplate then
 * shows the card again with a tinted glow and spawns a MediaShowCard effect for it. Data must hold
 * the card's TableEntityLogic before Init is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

class MediaTrajectory : MonoBehaviour {

    public object Data;
    Material _material;
    Color _color;

    GameObject _glow;

    public void Init() {
        TableEntityLogic tel = Data as TableEntityLogic;
        tel.gameObject.SetActive(false);
        _glow = tel.Tip.transform.Find("EF_UI_Glow_02").gameObject;
        // Intensity 2 to 6 each pick their own color; any other value gives white.
        switch (tel.Card.Intensity) {
            case 2:
                _color = new Color(0.816f, 0.816f, 0.816f);
                break;
            case 3:
                _color = new Color(0.2f, 1, 0.41568628f);
                break;
            case 4:
                _color = new Color(0, 0.38039216f, 1);
                break;
            case 5:
                _color = new Color(0.92156863f, 0.2509804f, 1);
                break;
            case 6:
                _color = new Color(0.9215f, 0.4509f, 0);
                break;
            default:
                _color = new Color(1, 1, 1);
                break;
        }

        GetComponent<NcCurveAnimation>().GetCurveInfo(0).m_ToColor = _color;

        // Renderer.materials hands back this renderer's own material instances, so the offset
        // changes below affect only this path.
        _material = GetComponent<MeshRenderer>().materials[0];
        StartCoroutine(MediaGO());
    }

    IEnumerator MediaGO() {
        _material.SetTextureOffset("_MainTex", new Vector2(0, -1));
        float bar = 2;
        float time = 0.25f;
        float dt = 0.00625f;
        // count starts near 40 (0.25 / 0.00625) and per is 2 / 40 = 0.05, so the offset goes
        // -0.95, -0.90, and so on up to 1 at the last step, one step every 0.0175 s, about 0.7 s
        // in all.
        float count = time / dt;
        float per = bar / count;
        while (count > 0) {
            count--;
            bar = 1 - count * per;
            yield return new WaitForSeconds(0.0175f);
            _material.SetTextureOffset("_MainTex", new Vector2(0, bar));
        }
        yield return new WaitForSeconds(0.0175f);
        MediaComplate();
    }

    void MediaComplate() {
        TableEntityLogic tel = Data as TableEntityLogic;
        tel.gameObject.SetActive(true);
        _glow.transform.GetChild(0).GetComponent<NcCurveAnimation>().GetCurveInfo(0).m_ToColor = _color;
        _glow.SetActive(true);
        CALMENO.DReffect de= GameEntry.GetComponent<DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(9001);
        GameEntry.GetComponent<EntityComponent>().ShowEntity(LocalEntityId.instence.GetNextLocalEntityId(),
            typeof(MediaShowCard), de.AssetPath, "Effect", Data);
    }
}
