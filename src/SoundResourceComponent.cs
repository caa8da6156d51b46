/*
 * Plays sounds described by rows of the DRSound data table through the framework SoundComponent.
 * Start creates the sound groups and starts a coroutine that polls until the table exists. The
 * play-by-id and effect methods all look rows up in that table, so they need it loaded first.
 * PlaySoundById waits the row's delay and then plays a 3D sound attached to an entity.
 * PlaySoundEffect plays in the SoundEffect group, and PlayRandomSoundEffect chooses one effect by
 * weight. Background music is a single looping track, and the current track is remembered so that
 * asking for it again does not restart it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityGameFramework.Runtime;
using System;
using CALMENO;
using GameFramework.DataTable;
using GameFramework.Sound;


public class SoundResourceComponent : GameFrameworkComponent
{
    private SoundComponent sound = null;
    private IDataTable<DRSound> DT = null;
    /// <summary>
    /// Asset paths for each background track; None has no entry and is handled before any lookup.
    /// </summary>
    private Dictionary<BackgoundMusic, string> bgsAssets = null;
    /// <summary>
    /// Track now playing; None means nothing is playing.
    /// </summary>
    private BackgoundMusic playingBgm = BackgoundMusic.None;
    public SoundResourceComponent()
    {
        Dictionary<BackgoundMusic, string> tmp = new Dictionary<BackgoundMusic, string>();
        tmp.Add(BackgoundMusic.Home, "Assets/Sound/Bgm/Home1.wav");
        tmp.Add(BackgoundMusic.Battle, "Assets/Sound/Bgm/Battle.wav");
        tmp.Add(BackgoundMusic.BattleClimax, "Assets/Sound/Bgm/Battle2.wav");       
        bgsAssets=tmp;
    }
    void Start ()
    {
        StartCoroutine(find());
        sound = GameEntry.GetComponent<SoundComponent>();
        // Each group is added only when missing, so a group that already exists is kept and not
        // created twice.
        if (!GameEntry.GetComponent<SoundComponent>().HasSoundGroup("Pet")) GameEntry.GetComponent<SoundComponent>().AddSoundGroup("Pet", 10);
        if (!GameEntry.GetComponent<SoundComponent>().HasSoundGroup("Skill")) GameEntry.GetComponent<SoundComponent>().AddSoundGroup("Skill", 10);
        if (!GameEntry.GetComponent<SoundComponent>().HasSoundGroup("Effect")) GameEntry.GetComponent<SoundComponent>().AddSoundGroup("Effect", 20);
        if (!GameEntry.GetComponent<SoundComponent>().HasSoundGroup("Background")) GameEntry.GetComponent<SoundComponent>().AddSoundGroup("Background", 1);
        if (!GameEntry.GetComponent<SoundComponent>().HasSoundGroup("SoundEffect")) GameEntry.GetComponent<SoundComponent>().AddSoundGroup("SoundEffect", 10);
    }

    IEnumerator find()
    {
        // Polls once per frame until the data table is registered; DT stays null until then.
        while (DT== null)
        {
            DT = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRSound>();
            yield return 0;
        }
    }

    public void PlaySoundById(int soundid,Entity effectentity,SoundGroup sg )
    {
        // Id 0 means no sound; an id with no row is also ignored silently.
        if(soundid==0) return;
        DRSound drd = DT.GetDataRow((x) => { return x.Id == soundid; });
        if(drd==null) return ;
        StartCoroutine(playsoundbyid(drd, effectentity, sg));
    }

    public void PlayBackgroundSound(BackgoundMusic bgm)
    {
        // A repeat request for the current track keeps it playing without a restart. None always
        // falls through, stopping the background group.
        if(playingBgm!=BackgoundMusic.None && playingBgm==bgm)return;
        sound.StopAllSounds("Background");
        if (bgm == BackgoundMusic.None)
        {
            playingBgm = bgm;
            return;
        }
        PlaySoundParams pp = new PlaySoundParams();
        pp.Loop = true;
        // The indexer throws for any track without a path in bgsAssets.
        sound.PlaySound(bgsAssets[bgm], "Background",pp);
        playingBgm = bgm;
    }

    IEnumerator playsoundbyid(DRSound drs, Entity effectentity, SoundGroup sg )
    {
        yield return new WaitForSeconds(drs.Delay);
        PlaySoundParams pp = new PlaySoundParams();
        // Any nonzero Loop value turns looping on.
        pp.Loop = drs.Loop == 0 ? false : true;
        pp.VolumeInSoundGroup = drs.Volume;
        // Fully 3D, so the sound is placed at the effect entity rather than heard flat.
        pp.SpatialBlend = 1f;
        pp.MaxDistance = 15f;
        sound.PlaySound(drs.ResourcePath, sg.ToString(),pp, effectentity);
    }

    public int PlaySoundEffect(SoundEffect se, Entity entity=null)
    {
        DRSound drd = DT.GetDataRow((x) => { return x.Id == (int)se; });
        if (drd == null) return -1;
        PlaySoundParams pp = new PlaySoundParams();
        pp.Loop = drd.Loop == 0 ? false : true;
        pp.VolumeInSoundGroup = drd.Volume;
        // Returns the serial id from PlaySound, or -1 above when the row is missing.
        return sound.PlaySound(drd.ResourcePath, "SoundEffect", pp, entity);
    }

    public int PlayRandomSoundEffect(SoundEffect[] se)
    {
        // Builds running totals of the rows' Probability values. For example, weights 2, 3 and 5
        // give [2, 5, 10]; a roll in 0..9 of 4 is below 5, so the second effect plays. A total of
        // 0 matches nothing and returns -1.
        int totalprobability=0;
        int[] pro = new int[se.Length];
        for (int i = 0; i < se.Length; i++)
        {
           DRSound drd = DT.GetDataRow((x) => { return x.Id == (int)se[i]; });
            totalprobability += drd.Probability;
            pro[i] = totalprobability;
        }
        int random = UnityEngine.Random.Range(0, totalprobability);
        for (int i = 0; i < pro.Length; i++)
        {
            if (random < pro[i])
            {
                return PlaySoundEffect(se[i]);
            }
        }
        return -1;
    }
}
