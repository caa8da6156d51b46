/*
 * Shows the visual effect for a spell entity when show() is called. It looks up the spell's skill
 * id in the magic table and takes the first attack action of that skill. For each effect id on
 * that action it picks an effect row, preferring one offset by the caster's effect set. Flying
 * effects are spawned as a SkillEffect_Spell entity that shares this spell's id, and Destory hides
 * that entity, waiting frame by frame if it has not appeared yet.
 */
using KBEngine;
public class Spell : GameObj
{
    /// <summary>
    /// Holds the effect row chosen last in show(); after the loop it refers to the action's final
    /// effect id.
    /// </summary>
    public CALMENO.DReffect dre;
   
    public Spell()
    {
        
    }

    public void show()
    {
        int skillID = (int)getDefinedProperty("skillID");
        var skillone = UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.DataTableComponent>().GetDataTable<CALMENO.DRmagic>().GetDataRow(x => x.Id == skillID);
        if (skillone == null)
            return;
        // Only the first attack action of the skill is read.
        var rowone = UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.DataTableComponent>().GetDataTable<CALMENO.DRaction>().GetDataRow(x => x.Id == skillone.Attack[0]);
        foreach (var e in rowone.Effects)
        {
          

            int caster = (int)getDefinedProperty("skillCaster");
            EntityController caster_entity = (EntityController)UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.EntityComponent>().GetEntity(caster).Logic;



            // The caster's EffId selects a variant: for example, effect 15 with EffId 2 looks for
            // row 2000015 first and falls back to row 15 when that row is absent.
            if (UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.DataTableComponent>().GetDataTable<CALMENO.DReffect>().HasDataRow(x => x.Id == e + caster_entity.DRP.EffId * 1000000))
                dre = UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == e + caster_entity.DRP.EffId * 1000000);
            else
                dre = UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.DataTableComponent>().GetDataTable<CALMENO.DReffect>().GetDataRow(x => x.Id == e);
            if (dre.Type == (int)eEffectType.Fly)
                UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.EntityComponent>().ShowEntity<SkillEffect_Spell>(id, dre.AssetPath, "Effect", this);
           
        }
    }

    public void Destory()
    {
        // show() gives the effect entity this spell's id, which stands whether or not it is shown yet.
        if (UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.EntityComponent>().HasEntity(id))
        {
                	UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.EntityComponent>().HideEntity(id);
        }
        else
        {
            // The entity may still be loading, so hiding is retried each frame until it exists.
            UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.CoroutineComponent>().StartCoroutine(destoryunknow(id));
        }
    }

    System.Collections.IEnumerator destoryunknow(int id)
    {
        while (true)
        {
            // Yielding first defers every check, including the first, to a later frame.
            yield return 0;
            if (UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.EntityComponent>().HasEntity(id))
            {
                UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.EntityComponent>().HideEntity(id);
                break;
            }
        }
    }
}
