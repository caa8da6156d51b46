/*
 * A buff that hooks into BuffBase's lifecycle and loops over its configured script list on init,
 * on each tick, on destroy and when skill damage is computed; the tick and damage passes decide
 * its success flag and the damage it returns.
 */
using CALMENO;
using UnityEngine;

public class LuaBuff : BuffBase
{
    public LuaBuff(DRbuff buff, XCharacter self, XCharacter caster, DRmagic skill) : base(buff, self, caster, skill)
    {

    }

    public override void Init()
    {
        base.Init();
        for (int i = 0; i < _config.scripts.Count; i++)
        {
        }
    }
    public override bool Update()
    {
        bool iIsSucc = false;
        // Subtracting the tick length keeps any overshoot, so 1.03s elapsed with a 1.0s tick
        // leaves 0.03s, and at most one tick fires per frame.
        _tempTime += Time.deltaTime;
        if (_tempTime >= _tickTime)
        {
            for (int i = 0; i < _config.scripts.Count; i++)
            {
                object oval = "true";
                bool oresult = false;
                if (oval != null)
                    bool.TryParse(oval.ToString(), out oresult);
                if (oresult)
                    iIsSucc = true;
            }
            _tempTime -= _tickTime;
        }
        return iIsSucc;
    }
    public override void Destroy()
    {
        base.Destroy();
        for (int i = 0; i < _config.scripts.Count; i++)
        {
        }
    }
    /// <summary>
    /// Any configured script overwrites value with the parsed "0", so this returns 0 then; with an
    /// empty list the incoming value is returned unchanged.
    /// </summary>
    public override int SkillDamage(int value, XCharacter attacker, DRmagic skill)
    {
        for (int i = 0; i < _config.scripts.Count; i++)
        {
            object oval = "0";
            if (oval != null)
                int.TryParse(oval.ToString(), out value);
        }
        return value;
    }
}
